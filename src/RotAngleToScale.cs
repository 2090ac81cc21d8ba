/*
 * Each frame sets the scale of every listed transform from its world rotation. It reads the Euler
 * angle on the chosen axis, evaluates angleToScale at that angle, and writes the result to each
 * scale axis whose flag is set. Unflagged axes keep their current scale.
 */
using UnityEngine;

public class RotAngleToScale : MonoBehaviour {

	public Transform[] obj;
	public AnimationCurve angleToScale;
	public Axis axis;
	public bool x;
	public bool y;
	public bool z;

	public enum Axis {X, Y, Z }

	void Update () {

		float angle = 0f;

		for (int i=0; i<obj.Length; i++){
			switch (axis){
			case Axis.X: 
				// Unity returns Euler angles between 0 and 360, so the curve needs keys across
				// that range.
				angle = obj[i].eulerAngles.x;
				break;
			case Axis.Y: 
				angle = obj[i].eulerAngles.y;
				break;
			case Axis.Z: 
				angle = obj[i].eulerAngles.z;
				break;
			}

			obj[i].localScale = new Vector3(x? angleToScale.Evaluate(angle):obj[i].localScale.x, 
			                                y? angleToScale.Evaluate(angle):obj[i].localScale.y, 
			                                z? angleToScale.Evaluate(angle):obj[i].localScale.z);
		}

	}
}
