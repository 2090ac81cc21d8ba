/*
 * Background picker that steps through BackgroundStatic.list with buttons or a horizontal drag. It
 * writes the browsed entry's id to SelectedBg and shows either the select tab or a buy tab with
 * its cost. currentSelect indexes the list and wraps at both ends, and after each step input is
 * locked for 0.3 seconds until a wait animation calls ControlEnable. Buying spends the cost,
 * records ownership, selects the background, checks the collect-all achievement and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGSelectorUI : MonoBehaviour {
	public DCTab btnSelect;
	public Text bgNameText;
	public DCCostControl bgCostControl;
	int currentSelect;
	Vector2 dragStart = Vector2.zero;
	bool isControllable;
	void OnEnable () {
		// Any running wait animation is stopped, and isControllable is set again below, so a lock
		// left from an earlier showing does not carry over.
		DCAnimation.Stop (gameObject);
		// With no backgrounds loaded the method stops before indexing the list.
		if(!StartFlag.isStart || BackgroundStatic.list == null || BackgroundStatic.list.Count == 0)return;
		currentSelect = BackgroundStatic.IndexOf (DataClass.Instance.userData.SelectedBg);
		isControllable = true;
		UpdateUI();
	}
	void ControlEnable(){
		isControllable = true;
	}
	public void ButtonAct_Next(){
		if (!isControllable)
			return;
		DCUtility.soundPopAtOrigin ("click");
		// Wraps to the first entry: with 3 backgrounds, index 2 steps to 0.
		currentSelect++;
		if (currentSelect >= BackgroundStatic.list.Count) {
			currentSelect = 0;
		}
		DataClass.Instance.userData.SelectedBg = BackgroundStatic.list [currentSelect].id;
		UpdateUI ();
		isControllable = false;
		DCAnimation.AddWaitAnim (gameObject,0.3f, ControlEnable, false, true);
	}
	public void ButtonAct_Prev(){
		if (!isControllable)
			return;
		DCUtility.soundPopAtOrigin ("click");
		currentSelect--;
		// Wraps to the last entry: with 3 backgrounds, index 0 steps to 2.
		if (currentSelect < 0) {
			currentSelect = BackgroundStatic.list.Count-1;
		}
		DataClass.Instance.userData.SelectedBg = BackgroundStatic.list [currentSelect].id;
		UpdateUI ();
		isControllable = false;
		DCAnimation.AddWaitAnim (gameObject,0.3f, ControlEnable, false, true);
	}
	void OnLocalize(){
		bgNameText.text = Localization.Get (BackgroundStatic.list [currentSelect].bgName);
	}
	void UpdateUI(){
		bgNameText.text = Localization.Get (BackgroundStatic.list [currentSelect].bgName);
		// Owned backgrounds show tab 0; others show tab 1 with their buy cost.
		if(DataClass.Instance.userData.purchasedItemList.Contains(BackgroundStatic.list[currentSelect].id)){
			btnSelect.TabSelect (0);
		}else{
			btnSelect.TabSelect (1);
			bgCostControl.Cost = BackgroundStatic.list [currentSelect].buyCost;
		}
	}
	public void ButtonAct_BGBuy(){
		UserData user = DataClass.Instance.userData;
		if ( user.purchasedItemList.Contains (BackgroundStatic.list [currentSelect].id) ) {
			return;
		}
		if (user.ConsumeCost (BackgroundStatic.list [currentSelect].buyCost)) {
			DCUtility.soundPopAtOrigin ("buy");
			user.purchasedItemList.Add (BackgroundStatic.list [currentSelect].id);
			user.SelectedBg =  BackgroundStatic.list [currentSelect].id;
			UpdateUI ();
			// Ownership of every background is rechecked after each purchase, and the achievement
			// is increased only when all are owned and it is not yet complete.
			bool isCollectAll = true;
			for (int i = 0; i < BackgroundStatic.list.Count; i++) {
				if(!user.purchasedItemList.Contains(BackgroundStatic.list[i].id)) isCollectAll = false;
			}
			if(isCollectAll && !DCAchievementManager.Instance.GetAchieveEntityByName("collectAllBg").isComplete){
				DCAchievementManager.Instance.GetAchieveEntityByName("collectAllBg").Increase(1);
			}
			DataClass.Instance.SaveUserData ();
		} else {
			NotEnoughCredit.PopNotEnoughDlg (BackgroundStatic.list[currentSelect].buyCost);
		}
	}
	#region Drag
	public void OnBeginDrag(){
		if(Application.isEditor){
			dragStart = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}else{
			if (Input.touchCount > 0) {
				dragStart = Camera.main.ScreenToWorldPoint (Input.touches [0].position);
			}
		}
	}
	public void OnEndDrag(){
		Vector2 current = Vector2.zero;
		// The editor reads the mouse and devices read the first touch; with no touch, current
		// stays at zero.
		if(Application.isEditor){
			current = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}else{
			if (Input.touchCount > 0) {
				current = Camera.main.ScreenToWorldPoint (Input.touches [0].position);
			}
		}
		// Start minus end in world units: dragging leftward from x=3 to x=1 gives diff.x=2 and
		// moves to the next background, while a move of 1 unit or less in either direction does
		// nothing.
		Vector2 diff = dragStart - current;
		if(diff.x > 1){
			ButtonAct_Next ();
		}
		if(diff.x < -1){
			ButtonAct_Prev ();
		}
	}
	#endregion Drag
}
