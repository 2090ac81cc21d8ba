/*
 * Resizes the height of a 2D box collider from a curve over the run distance. It writes only when
 * the curve value differs from the last one written.
 */
using UnityEngine;

public class TargetAreaSize : MonoBehaviour {

	public BoxCollider2D area;
	public AnimationCurve areaYSize;
	
	private GameData gd;
	
	private float oldYSize;

	void OnEnable () {
		
		if (!StartFlag.isStart) return;
		
		gd = DataClass.Instance.gameData;
	}

	void Update () {

		if (gd == null) return;

		float newYSize = areaYSize.Evaluate(gd.Distance);
		// Checking for a change first skips rewriting the collider size on frames where the height
		// is the same.
		if (newYSize != oldYSize){
			oldYSize = newYSize;
			area.size = new Vector2(area.size.x, oldYSize);
		}
	}
}
