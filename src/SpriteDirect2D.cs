/*
 * Turns sprAnchor each physics step to face the direction the object moved since the last step,
 * then applies rotateAngle as an extra rotation.
 */
using UnityEngine;

public class SpriteDirect2D : MonoBehaviour {
	public Vector3 rotateAngle;
	public Transform sprAnchor;

	Vector3 oldPos;

	Transform myTrans = null;

	bool isStart = false;
	void Awake () {
		myTrans = transform;
	}
	void FixedUpdate(){
		// The first step only records the position, so the direction is never measured from the
		// origin.
		if(!isStart){
			oldPos = myTrans.position;
			isStart = true;
		}
		
		Vector3 direct = myTrans.position - oldPos;
		// Steps shorter than 0.01 units keep the last rotation. Because oldPos is still updated,
		// slow motion never adds up to a turn.
		if(direct.magnitude < 0.01f){
			oldPos = myTrans.position;
			return;
		}
		// Vector3.Angle is unsigned, from 0 to 180, so the sign of x picks the side: moving along
		// (1, 1) gives a z angle of -45 and along (-1, 1) gives 45.
		float angle = Vector3.Angle(direct, Vector3.up);
		if(direct.x > 0){
			sprAnchor.eulerAngles = new Vector3(0, 0, -angle);
		}else {
			sprAnchor.eulerAngles = new Vector3(0, 0, angle);
		}
		sprAnchor.Rotate(rotateAngle);
		
		oldPos = myTrans.position;
	}
}
