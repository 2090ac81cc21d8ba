/*
 * Pages through help tabs with wrap-around Next and Prev buttons. Each step updates a
 * "current/total" label and replays the pop animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPage : MonoBehaviour
{
	public Animator pageAnim;
	public DCTab pageTab;
	public Text pageText;
	int currentPage;
	
	void OnEnable ()
	{
		// Each enable starts again from the first page.
		currentPage = 0;
		pageText.text = string.Format("<color=yellow>{0}</color><size=26>/{1}</size>", currentPage+1, pageTab.tabLength);
		pageTab.TabSelect(0);
	}
	
	public void ButtonAct_Next ()
	{
		currentPage++;
		// From the last page, Next returns to page 0; from page 0, Prev jumps to tabLength-1.
		if (currentPage >= pageTab.tabLength) currentPage = 0;
		pageTab.TabSelect(currentPage);
		pageText.text = string.Format("<color=yellow>{0}</color><size=26>/{1}</size>", currentPage+1, pageTab.tabLength);
		// Normalized time 0 restarts pop from its beginning, even if it is already playing.
		pageAnim.Play("pop", -1, 0);
	}
	
	public void ButtonAct_Prev ()
	{
		currentPage--;
		if (currentPage < 0) currentPage = pageTab.tabLength-1;
		pageTab.TabSelect(currentPage);
		pageText.text = string.Format("<color=yellow>{0}</color><size=26>/{1}</size>", currentPage+1, pageTab.tabLength);
		pageAnim.Play("pop", -1, 0);
	}
}
