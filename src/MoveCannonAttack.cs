/*
 * Pooled cannon shot that, on enable, travels from its position to 1.5 units above the
 * CharAnchor-tagged object. Its speed is scaled by a curve over the run distance. On arrival it
 * costs one heart unless god time is on, spawns a particle and despawns.
 */
using UnityEngine;

public class MoveCannonAttack : MonoBehaviour {

	public float speed;
	public iTween.EaseType easetype;
	public GameObject ptcPrefab;
	public AnimationCurve speedMultiplier;

	private Transform charTransform;
	
	private bool isDestroy;

	void OnEnable () {
		isDestroy = false;

		if (charTransform == null){
			charTransform = GameObject.FindGameObjectWithTag("CharAnchor").transform;
		}



		MoveToAttack();
	}
	
	void OnDisble() {
		iTween.Stop(gameObject);
	}

	/// <summary>
	/// Builds five points: start, then points at 25%, 50% and 75% of the X gap kept at the start
	/// height and depth, then end. From x 0 to x 8 the points sit at x 0, 2, 4, 6 and 8, so the
	/// shot travels level before dropping to the target.
	/// </summary>
	Vector3[] GetPath(Vector3 start, Vector3 end) {
		return new Vector3[] {
			start, 
			new Vector3(Mathf.Lerp(start.x, end.x, 0.25f), start.y, start.z),
			new Vector3(Mathf.Lerp(start.x, end.x, 0.50f), start.y, start.z),
			new Vector3(Mathf.Lerp(start.x, end.x, 0.75f), start.y, start.z),
			end
		};
	}

	void MoveToAttack(){
		
		iTween.Stop(gameObject);
		// The tween is stopped first so a reused pooled object never has two move tweens at once.
		iTween.MoveTo(gameObject, iTween.Hash(
			"speed", speed * speedMultiplier.Evaluate(DataClass.Instance.gameData.Distance), 
			"path", GetPath(transform.position, charTransform.position + new Vector3(0f, 1.5f, 0f)), 
			"easetype", easetype,
			"oncomplete", "EndTarget"
			));
	}
	
	void EndTarget(){

		if (!(bool)DataClass.Instance.gameData.isGodTime){
			DataClass.Instance.gameData.HeartNum--;
		}

		PoolManagerUtility.Spawn("", ptcPrefab, transform.position, Quaternion.identity, null);
		
		PoolManagerUtility.DespawnToParent("", transform);


	}
}
