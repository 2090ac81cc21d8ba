/*
 * On each enable, gives the body one impulse of forceDir plus a random offset within plus or minus
 * randForce on each axis.
 */
using UnityEngine;

public class StartExplo : MonoBehaviour {
	public Vector2 forceDir;
	public Vector2 randForce;
	
	void OnEnable()
	{
		rigidbody2D.AddForce(forceDir + new Vector2( Random.Range(-randForce.x, randForce.x), Random.Range(-randForce.y, randForce.y) ), ForceMode2D.Impulse);
	}
}
