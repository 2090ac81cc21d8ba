/*
 * Shows a preview of the selected background under targetAnchor and slides to a new one whenever
 * the selected background changes. oldBgCount and currentBGObj track the preview on screen.
 * UpdateBG compares list indices to choose a slide direction. BGAnim then fades and moves the old
 * and new previews, and BgAction destroys the old one when its fade ends.
 */
using UnityEngine;

public class BackgroundShowcase : MonoBehaviour {
	public Transform targetAnchor;
	private int oldBgCount;
	private GameObject currentBGObj;
	/// <summary>
	/// True when the current preview uses its normal materials rather than the deactivated ones.
	/// </summary>
	private bool newBGIsActive = true;
	
	void OnEnable() {
		if (StartFlag.isStart==false) {
			return;
		}
		DataClass.Instance.userData.OnSelectedBgChange.OnAction += UpdateBG;
		oldBgCount = BackgroundStatic.IndexOf(DataClass.Instance.userData.SelectedBg);
		BackgroundStatic onBGS = BackgroundStatic.dict[DataClass.Instance.userData.SelectedBg];
		currentBGObj = targetAnchor.FillObject(onBGS.showcasePrefab).gameObject;
	}
	
	void OnDisable() {
		if (StartFlag.isStart==false) {
			return;
		}
		DataClass.Instance.userData.OnSelectedBgChange.OnAction -= UpdateBG;
	}
	
	void UpdateBG(string code) {
		int newBgCount = BackgroundStatic.IndexOf(code);
		if (newBgCount == oldBgCount) {
			// Same background chosen again: if it was shown deactivated and is now in
			// purchasedItemList, play the effect and restore its full color and materials.
			if (newBGIsActive == false && DataClass.Instance.userData.purchasedItemList.Contains(code)) {
				(PoolManagerUtility.Spawn(string.Empty, PrefabProvider.Instance.GetPrefabObject("tadaEffect"), "UIAnchor") as RectTransform).RectToFill();
				currentBGObj.GetComponent<SpriteGroupRenderAnim>().SetColor(Color.white, true);
				newBGIsActive = true;
			}
			return;
		}
		
		GameObject newBGObj = Instantiate(BackgroundStatic.dict[code].showcasePrefab) as GameObject;
		newBGObj.transform.SetParent(targetAnchor);
		newBGIsActive = DataClass.Instance.userData.purchasedItemList.Contains(code);
		
		
		// A higher index slides left (-15), and so does wrapping from last to first; the reverse
		// wrap slides right. With five backgrounds, 1 to 3 and 4 to 0 give -15, while 0 to 4 and 3
		// to 1 give 15.
		if ((newBgCount > oldBgCount || (oldBgCount == BackgroundStatic.list.Count - 1 && newBgCount == 0)) && !(oldBgCount == 0 && newBgCount == BackgroundStatic.list.Count - 1)) {
			BGAnim(-15, currentBGObj, newBGObj, newBGIsActive);
		} else {
			BGAnim(15, currentBGObj, newBGObj, newBGIsActive);
		}
		
		oldBgCount = newBgCount;
		currentBGObj = newBGObj;
	}
	
	void BGAnim(float startOffset, GameObject oldBG, GameObject newBG, bool newBGIsActive) {
		oldBG.GetComponent<SpriteGroupRenderAnim>().StartColorAnim(new Color(1, 1, 1, 0), 0.3f, BgAction, 0);
		iTween.MoveTo(oldBG, iTween.Hash("islocal", true, "x", oldBG.transform.localPosition.x + startOffset, "time", 0.3f, "easetype", iTween.EaseType.easeInSine));
		
		newBG.transform.localPosition = new Vector3(-startOffset, 0, 0);
		newBG.GetComponent<SpriteGroupRenderAnim>().SetColor(new Color(1, 1, 1, 0), newBGIsActive);
		newBG.GetComponent<SpriteGroupRenderAnim>().StartColorAnim(new Color(1, 1, 1, 1), 0.3f, BgAction, 1);
		iTween.MoveTo(newBG, iTween.Hash("islocal", true, "x", newBG.transform.localPosition.x + startOffset, "time", 0.3f, "easetype", iTween.EaseType.easeInSine));
	}
	
	void BgAction(GameObject bgObj, int arg) {
		if (arg == 0) {
			Destroy(bgObj);
		}
	}
}
