/*
 * Keeps spawning targets at random points in area. It starts once StartTargetGen has been called
 * and both start delays have passed. It spawns while the number of children under targetAnchor is
 * below the spawn curve value at the current distance.
 */
using UnityEngine;

public class TargetGenerate : MonoBehaviour {

	public BoxCollider2D area;
	public GameObject targetPrefab;
	public Transform targetAnchor;
	public float startDelay;
	public AnimationCurve spawnCurve;
	
	private bool isStart;
	private GameData gd;
	private float startTime;

	void OnEnable () {
		
		if (!StartFlag.isStart) return;
		
		gd = DataClass.Instance.gameData;
		startTime = Time.time + startDelay; 
	}

	public void StartTargetGen(){ //타겟 생성이 시작됩니다.
		isStart = true;
	}

	void Update () {
	
		if (gd == null) return;

		if (!isStart) return;

		// Waits for startDelay after the recorded game start time.
		if (Time.time <= gd.gameStartTime + startDelay) return;

		// Also waits for startDelay after this component was last enabled; both waits must pass.
		if (Time.time < startTime) return;

		// At most one target is added per frame, so a higher limit fills in over several frames.
		if (targetAnchor.childCount < spawnCurve.Evaluate(gd.Distance)){
			Transform targetEntry = PoolManagerUtility.Spawn("", targetPrefab, DCUtility.getRandomPosFromCollider(area, 1f), Quaternion.identity, null);
			targetEntry.tag = "Target";
			targetEntry.SetParent(targetAnchor);
		}
	}
}
