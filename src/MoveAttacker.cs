/*
 * Pooled enemy that hovers until its X position comes within attackDistance of the tagged
 * character. It then detaches, stops hovering and dives at the character with iTween. When the
 * dive ends, it costs one heart unless god time is on, spawns a particle and returns to its pool.
 */
using System;
using UnityEngine;

public class MoveAttacker : MonoBehaviour {

	public GameObject ptcPrefab;
	public float speed;
	public AnimationCurve speedMultiplier;
	public Vector3 attackPointOffset;
	public float attackDistance = 2f;
	public iTween.EaseType attackEaseType = iTween.EaseType.easeInBack;

	private Transform charTransform;
	
	private bool isDestroy;

	public GameObject exclamationMark;

	void OnEnable () {
		isDestroy = false;

		if (exclamationMark != null)
			exclamationMark.SetActive(false);

		// The character lookup is cached across pool reuse, so the tag search runs only on the
		// first enable.
		if (charTransform == null){
			charTransform = GameObject.FindGameObjectWithTag("Char").transform;
		}
		
		gameObject.GetComponent<DCHoverMove>().enabled = true;
	}
	
	void OnDisable() {
		iTween.Stop(gameObject);
	}

	void Update(){

		if (charTransform == null)
			return;

		// isDestroy makes the dive start only once per enable, even though the position check
		// stays true on later frames.
		if (transform.position.x < charTransform.position.x + attackDistance && !isDestroy){

			if (exclamationMark != null)
				exclamationMark.SetActive(true);

			isDestroy = true;
			// Unparenting keeps a moving parent from carrying the enemy off its tween path.
			transform.SetParent(null);
			gameObject.GetComponent<DCHoverMove>().enabled = false;
			iTween.Stop(gameObject);
			// The dive speed is speed times the curve value at the current shot count, so later
			// shots can make dives faster or slower.
			iTween.MoveTo(gameObject, iTween.Hash(
				"speed", speed * speedMultiplier.Evaluate(DataClass.Instance.gameData.ShotCount), 
				"position", charTransform.position + attackPointOffset, 
				"easetype", iTween.EaseType.easeInBack,
				"oncomplete", "EndTarget"
				));
		}
	}
	
	void EndTarget(){
		
		if (!(bool)DataClass.Instance.gameData.isGodTime){
			DataClass.Instance.gameData.HeartNum--;
		}
		
		
		PoolManagerUtility.Spawn("", ptcPrefab, transform.position, Quaternion.identity, null);
		
		PoolManagerUtility.DespawnToParent("", transform);
		
		
	}
}
