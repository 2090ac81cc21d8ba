/*
 * Flies a spawned coin to the character. Its circle collider stays off until one second after
 * enabling, or until the character is within 4 units when absorbByDist is set. Then one iTween
 * move heads for a point one unit above the character.
 */
using UnityEngine;

public class CoinControl : MonoBehaviour {

	public bool absorbByDist;
	Transform charTransform;

	float startTime;
	bool isAnim;

	void OnEnable()
	{
		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		GameObject go = GameObject.FindGameObjectWithTag("Char");
		if(go != null)
		{
			charTransform = go.transform;
		}
		startTime = Time.time;
		isAnim = false;
	}
	void OnDisable()
	{
		iTween.Stop(gameObject);
	}
	void Update()
	{
		if(isAnim) return;
		
		if(Time.time > startTime + 1 || (absorbByDist && Vector3.Distance(charTransform.position, transform.position) < 4))
		{
			gameObject.GetComponent<CircleCollider2D>().enabled = true;
			// isAnim makes the move start once per enable, and the target is the character's
			// position at that moment.
			isAnim = true;
			iTween.Stop(gameObject);
			iTween.MoveTo(gameObject, iTween.Hash("speed", Random.Range(15f, 25f), "position", charTransform.position + new Vector3(0, 1.0f, 0), "easetype", iTween.EaseType.easeOutCubic));
		}
	}
}
