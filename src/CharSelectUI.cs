/*
 * Character carousel built on a ScrollRect with a horizontal snap. InitCharSlot fills one anchor
 * per character, greyed with deactiveMat until owned, and OnScrollValueChange turns the scroll
 * position into currentSelect. Scrolling onto an owned character makes it SelectedChar at once,
 * while an unowned one shows its hire cost and can be bought with ButtonAct_HireChar. Each frame
 * every anchor's height follows charYOffserPerDist by its horizontal distance from the scroll
 * view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CharSelectUI : MonoBehaviour {
	public DCTab selectTab;
	public DCTab buttonTab;
	public DCCostControl hireCostControl;
	public Transform[] charTransAnchor;
	public Text nameText;
	public ScrollRect scrollRect;
	public Animator selectorAnimator;
	public AnimationCurve charYOffserPerDist;
	public Material deactiveMat;
	int currentSelect;
	void OnEnable () {
		if(!StartFlag.isStart)return;
		// The scroll view stays disabled while the starting page is placed; UpdateAtStart enables
		// it again at the end of the frame, after MoveToPage and SetPage have run.
		StopAllCoroutines ();
		scrollRect.enabled = false;
		InitCharSlot ();
		UserData userData = DataClass.Instance.userData;
		currentSelect = CharStatic.IndexOf( userData.SelectedChar );
		nameText.text = Localization.Get (CharStatic.list[currentSelect].charName);
		StartCoroutine (UpdateAtStart ());
	}
	/// <summary>
	/// Page 0 places the content at x=-110 and page 2 at -550, shifting 220 per page.
	/// </summary>
	void MoveToPage(int page){
		(scrollRect.content.transform as RectTransform).anchoredPosition = new Vector2 (page * -220f - 110f, 0);
	}
	public void OnScrollValueChange(Vector2 pos){
		// Maps the normalized horizontal position to a page: with 5 characters, x=0.5 gives
		// floor(2.5)=2, and x=1 gives 5, which is clamped to 4.
		int newPage = Mathf.Clamp(Mathf.FloorToInt (pos.x * CharStatic.list.Count),0,CharStatic.list.Count-1);
		if (newPage != currentSelect) {
			DCUtility.soundPopAtOrigin ("tick");
			currentSelect = newPage;
			UpdateSelectUI ();
		}
	}
	void UpdateSelectUI(){
		selectorAnimator.Play ("pop",0,0);
		UpdateSelectBtn ();
		nameText.text = Localization.Get (CharStatic.list[currentSelect].charName);
		// Ownership decides both the tab and whether the browsed character is stored as the
		// selection.
		if(DataClass.Instance.userData.purchasedItemList.Contains(CharStatic.list[currentSelect].id)){
			selectTab.TabSelect (0);
			DataClass.Instance.userData.SelectedChar = CharStatic.list[currentSelect].id;
		}else{
			selectTab.TabSelect (1);
			hireCostControl.Cost = CharStatic.list[currentSelect].hireCost;
		}
	}
	IEnumerator UpdateAtStart(){
		yield return new WaitForEndOfFrame ();
		MoveToPage (currentSelect);
		HorizontalScrollSnap hn = scrollRect.GetComponent<HorizontalScrollSnap>();
		hn.SetPage (currentSelect);
		scrollRect.enabled = true;
		UpdateSelectBtn ();
	}
	void InitCharSlot(){
		for (int i = 0; i < charTransAnchor.Length; i++) {
			if (i >= CharStatic.list.Count) {
				charTransAnchor [i].parent.gameObject.SetActive (false);
			} else {
				charTransAnchor [i].parent.gameObject.SetActive (true);
				Transform t = charTransAnchor [i].FillObject (CharStatic.list [i].uiShowcasePrefab,true);
				// Owned characters get no override material; unowned ones render with deactiveMat.
				t.GetComponent<SetImageMaterial> ().SetRenderMat (DataClass.Instance.userData.purchasedItemList.Contains (CharStatic.list [i].id) ? null : deactiveMat);
			}
		}
	}
	void UpdateSelectBtn(){
		if(DataClass.Instance.userData.purchasedItemList.Contains(CharStatic.list[currentSelect].id)){
			buttonTab.TabSelect (0);
		}else{
			buttonTab.TabSelect (1);
		}
	}
	public void ButtonAct_HireChar(){
		UserData user = DataClass.Instance.userData;
		if(user.purchasedItemList.Contains(CharStatic.list[currentSelect].id)){
			return;
		}
		if(user.ConsumeCost(CharStatic.list[currentSelect].hireCost)){
			DCUtility.soundPopAtOrigin ("buy");
			user.purchasedItemList.Add(CharStatic.list[currentSelect].id);
			user.SelectedChar = CharStatic.list[currentSelect].id;
			// The showcase InitCharSlot placed under this anchor is taken as child 0 and loses the
			// grey material.
			charTransAnchor[currentSelect].GetChild(0).GetComponent<SetImageMaterial> ().SetRenderMat (null);
			(PoolManagerUtility.Spawn(string.Empty,PrefabProvider.Instance.GetPrefabObject("tadaEffect"),"UIAnchor") as RectTransform).RectToFill(20);
			UpdateSelectUI ();
			// Every character's ownership is checked, and the collect-all achievement is increased
			// only when all are owned and it is not yet complete.
			bool isCollectAll = true;
			for (int i = 0; i < CharStatic.list.Count; i++) {
				if(!user.purchasedItemList.Contains(CharStatic.list[i].id)) isCollectAll = false;
			}
			if(isCollectAll && !DCAchievementManager.Instance.GetAchieveEntityByName("collectAllChar").isComplete){
				DCAchievementManager.Instance.GetAchieveEntityByName("collectAllChar").Increase(1);
			}
			DataClass.Instance.SaveUserData();
		}else{
			NotEnoughCredit.PopNotEnoughDlg (CharStatic.list[currentSelect].hireCost);
		}
	}
	void Update(){
		for (int i = 0; i < charTransAnchor.Length; i++) {
			// The curve input is the absolute x distance between the scroll view's position and
			// the anchor, so a slot's height changes as it moves toward or away from that point.
			charTransAnchor[i].localPosition = new Vector3(
				charTransAnchor[i].localPosition.x,
				charYOffserPerDist.Evaluate(Mathf.Abs(scrollRect.transform.position.x - charTransAnchor[i].position.x)),
				charTransAnchor[i].localPosition.z
			);
		}
	}
}
