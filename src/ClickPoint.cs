/*
 * Draws a direction marker. Init turns dirMark by dir degrees around Z and sets its X scale to
 * defaultScale times pow, e.g. pow 0.5 with 1.6 gives 0.8.
 */
using UnityEngine;

public class ClickPoint : MonoBehaviour {

	public Transform dirMark;
	public float defaultScale = 1.6f;
	


	public void Init(float dir, float pow){
		dirMark.localEulerAngles = new Vector3(0f, 0f, dir);
		dirMark.localScale = new Vector3(defaultScale * pow, 1f, 1f);
	}
}
