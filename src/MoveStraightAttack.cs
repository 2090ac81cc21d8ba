/*
 * Pooled shot that flies straight to 1.5 units above the CharAnchor-tagged object. Its speed is
 * scaled by a curve over the run distance. Update pauses the flight while the background run speed
 * is zero and restarts it from the current spot once running resumes. On arrival it costs one
 * heart unless god time is on, spawns a particle and despawns.
 */
using UnityEngine;

public class MoveStraightAttack : MonoBehaviour {

	public float speed;
	public iTween.EaseType easetype;
	public GameObject ptcPrefab;
	public AnimationCurve speedMultiplier;

	private Transform charTransform;
	
	private bool isDestroy;

	/// <summary>
	/// Cached game data. Update does nothing until OnEnable has set it.
	/// </summary>
	private GameData gd;

	private bool isStopped;

	void OnEnable () {
		isDestroy = false;
		isStopped = false;

		if (charTransform == null){
			charTransform = GameObject.FindGameObjectWithTag("CharAnchor").transform;
		}

		gd = DataClass.Instance.gameData;

		MoveToAttack();
	}
	
	void OnDisble() {
		iTween.Stop(gameObject);
	}
	
	/// <summary>
	/// A two-point path gives a direct line from the current position to the target.
	/// </summary>
	Vector3[] GetPath(Vector3 start, Vector3 end) {
		return new Vector3[] {
			start, 
			end
		};
	}

	void MoveToAttack(){
		
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash(
			"moveToPath", false,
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

	void Update(){

		if (gd == null) return;

		// isStopped makes the stop happen only on the first frame of a pause, not every frame.
		if (gd.BgRunSpeed == 0f && !isStopped){
			isStopped = true;
			iTween.Stop(gameObject);
		}

		if (gd.BgRunSpeed > 0f && isStopped){
			isStopped = false;
			// Restarting rebuilds the path from where the shot paused, and takes its speed from
			// the current distance.
			MoveToAttack();
		}
	}

}
