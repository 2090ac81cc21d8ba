/*
 * Tints a group of sprite renderers together, swaps their materials between original and
 * deactivated, and fades their color, calling back when a fade ends. An endTime of zero marks the
 * object idle.
 */
using UnityEngine;

public class SpriteGroupRenderAnim : MonoBehaviour {
	public SpriteRenderer[] renders;
	public Material[] deactiveMat;
	private Material[] originalMat;
	private Color startColor;
	private Color endColor;
	private float startTime;
	private float endTime;
	private float lerpPoint;
	private System.Action<GameObject, int> endAnimAction;
	private int animArg;
	
	void Awake () {
		startColor = renders[0].color;
		originalMat = new Material[renders.Length];
		for (int i=0; i<renders.Length; i++) {
			originalMat[i] = renders[i].renderer.sharedMaterial;
		}
		endTime = 0; // This object is ready for anim
	}
	
	public void SetColor(Color color, bool isActive) {
		for (int i = 0; i < renders.Length; i++) {
			renders[i].renderer.sharedMaterial = isActive ? originalMat[i] : deactiveMat[i];
			renders[i].color = color;
		}
	}
	
	public void StartColorAnim(Color targetColor, float duration, System.Action<GameObject, int> endAnim, int animArg) {
		startTime = Time.time;
		// The fade starts from the first renderer's current color, so a call made during a fade
		// continues from there.
		startColor = renders[0].color;
		endTime = Time.time + duration;
		endColor = targetColor;
		endAnimAction = endAnim;
		this.animArg = animArg;
	}
	
	void Update () {
		if (endTime == 0) {
			return;
		}
		
		lerpPoint = (Time.time - startTime) / (endTime - startTime);
		for (int i = 0; i < renders.Length; i++) {
			// Color.Lerp clamps to 0..1, so a frame past endTime lands exactly on endColor.
			renders[i].color = Color.Lerp(startColor, endColor, lerpPoint);
		}
		if (Time.time > endTime) {
			// Reset before the callback, so the callback may start another fade.
			endTime = 0; // Ready for next anim
			if (endAnimAction != null) {
				endAnimAction(gameObject, animArg);
			}
		}
	}
}
