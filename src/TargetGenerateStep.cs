/*
 * Spawns batches of targets in steps of run distance once StartTargetGen has been called and the
 * game is running. stepSpeed gives the distance between batches and spawnCurve the batch size,
 * both read at the current distance. When extendArea is filled, each target picks one of those
 * boxes at random; otherwise it uses area.
 */
using System;
using UnityEngine;

public class TargetGenerateStep : MonoBehaviour {
	
	public BoxCollider2D area;
	public BoxCollider2D[] extendArea;
	public GameObject targetPrefab;
	public Transform targetAnchor;
	public AnimationCurve spawnCurve;
	public AnimationCurve stepSpeed;

	private float lastSpawnShotDist;

	private bool isStart;
	private GameData gd;
	
	void OnEnable () {
		
		if (!StartFlag.isStart) return;
		
		gd = DataClass.Instance.gameData;
		lastSpawnShotDist = 0f;
		isStart = false; 
	}

	void OnDisable () {
		
		if (!StartFlag.isStart) return;
		
		gd = DataClass.Instance.gameData;
	}

	public void StartTargetGen(){
		isStart = true;
	}

	void Update () {
		
		if (!isStart) return;
		if (!gd.isInGame) return;

		float spawnShotDist = gd.Distance;
		// A zero baseline means no step yet, so the first running frame only records the distance
		// and spawns nothing.
		if (lastSpawnShotDist == 0f)
			lastSpawnShotDist = spawnShotDist;

		float stepTriggerDist = spawnShotDist - lastSpawnShotDist;
		
		
		float speed = stepSpeed.Evaluate(spawnShotDist);
		// A curve value of zero or less turns spawning off at that distance. With a step of 5 and
		// a baseline of 20, the first batch comes at distance 25 or more.
		if (speed > 0f && stepTriggerDist >= speed){
			
			lastSpawnShotDist = spawnShotDist;
			
			// The curve value is rounded, so 2.5 gives 2 (round-half-to-even) and 2.6 gives 3.
			int spawnCount = Mathf.RoundToInt(spawnCurve.Evaluate(spawnShotDist));
			
			for (int i=0; i<spawnCount; i++){
				BoxCollider2D myArea = area;
				
				if (extendArea != null && extendArea.Length > 0){
					myArea = extendArea[UnityEngine.Random.Range(0, extendArea.Length)];
				}
				
				
				Transform targetEntry = PoolManagerUtility.Spawn("", targetPrefab, DCUtility.getRandomPosFromCollider(myArea, 1f), Quaternion.identity, null);
				targetEntry.tag = "Target";
				targetEntry.SetParent(targetAnchor);
			}


		}
	}
}
