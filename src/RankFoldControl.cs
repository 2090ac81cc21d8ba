/*
 * Closes parentObj and starts the rankFoldin or rankFoldout object, either from a button or from a
 * vertical drag longer than one world unit.
 */
using UnityEngine;

public class RankFoldControl : MonoBehaviour {
	public GameObject parentObj;
	public bool fold;
	private Vector2 dragStart = Vector2.zero;
	
	public void OnBeginDrag() {
		if (Application.isEditor==true) {
			dragStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		} else if (Input.touchCount > 0) {
			dragStart = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
		}
	}
	
	public void OnEndDrag() {
		Vector2 dragEnd = Vector2.zero;
		if (Application.isEditor==true) {
			dragEnd = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		} else if (Input.touchCount > 0) {
			dragEnd = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
		}
		// Start minus end, so a negative y means the pointer finished above where it began: folded
		// closes on an upward drag, unfolded on a downward one.
		Vector2 dragVector = dragStart - dragEnd;
		if (fold == true) {
			if (dragVector.y < -1f) {
				ButtonAct_Close();
			}
		} else {
			if (dragVector.y > 1f) {
				ButtonAct_Close();
			}
		}
	}
	
	public void ButtonAct_Close() {
		DCUtility.soundPopAtOrigin("click");
		GameObjectProvider.Instance.QuitObject(parentObj);
		if (fold == true) {
			GameObjectProvider.Instance.StartupObject("rankFoldin");
		} else {
			GameObjectProvider.Instance.StartupObject("rankFoldout");
		}
	}
}
