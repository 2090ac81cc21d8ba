/*
 * Spawns single targets at one of several fixed positions, stepping by run distance like the plain
 * step spawner. It runs in cycles: repeatSize spawns at one position, then blankSize silent steps,
 * with a new position picked at the start of each blank. The new position avoids the previous one
 * and any position held by an active member of group. oldPos is public so group peers can read it.
 * Nothing spawns until the distance reaches startDist.
 */
using System;
using UnityEngine;

public class TargetGenerateStepPos : MonoBehaviour {
	
	public Transform[] area;
	public AnimationCurve areaRangeCurve;
	public GameObject targetPrefab;
	public Transform targetAnchor;
	public int repeatSize;
	public int blankSize;
	public TargetGenerateStepPos[] group;
	public AnimationCurve stepSpeed;
	public int startDist;
	
	private int currentRepeatCount;
	private int currentBlankCount;
	[HideInNormalInspector]
	public int oldPos;

	public bool isDebug;
	
	private float lastSpawnShotDist;
	
	private bool isStart;
	private GameData gd;
	
	void OnEnable () {
		
		if (!StartFlag.isStart) return;
		
		gd = DataClass.Instance.gameData;
		lastSpawnShotDist = 0f;
		isStart = false; 
		
		currentRepeatCount = repeatSize;
		currentBlankCount = 0;
		oldPos = -1;
	}
	
	void OnDisable () {
		
		if (!StartFlag.isStart) return;
		
		gd = DataClass.Instance.gameData;
	}
	
	public void StartTargetGen(){
		isStart = true;
	}

	public bool IsActived(){
		return DataClass.Instance.gameData.Distance >= startDist;
	}

	void Update () {
		
		if (!isStart) return;
		if (!gd.isInGame) return;
		
		float spawnShotDist = gd.Distance;
		if (lastSpawnShotDist == 0f)
			lastSpawnShotDist = spawnShotDist;
		
		float stepTriggerDist = spawnShotDist - lastSpawnShotDist;
		
		
		float speed = stepSpeed.Evaluate(spawnShotDist);
		if (speed > 0f && stepTriggerDist >= speed){

			lastSpawnShotDist = spawnShotDist;

			// Steps below startDist still move the baseline, so spawning begins one full step
			// after the distance passes startDist.
			if (lastSpawnShotDist < startDist){


				if (isDebug)
					Debug.Log("stuck  -> " + gameObject + " / " + lastSpawnShotDist + " / " + startDist);

				return;
			}

			//숨겨진 Blank
			if (currentBlankCount > 0) {


				// With blankSize 2, the step that resets counts as one silent step, and this next
				// step brings the count to 0 and goes on to spawn.
				currentBlankCount--;

				if (isDebug)
					Debug.Log("black  -> " + gameObject + " / " + currentBlankCount);

				if (currentBlankCount > 0) return;
			}


			//볼륨의 총 스폰 회수
			if (currentRepeatCount <= 0) {
				if (isDebug)
					Debug.Log("over  -> " + gameObject);

				// Example with repeatSize 2 and blankSize 2: spawn, spawn, reposition (silent),
				// silent, then spawn again at the new position. With blankSize 0 the reposition
				// step also spawns, so each position gets repeatSize + 1 spawns.
				currentBlankCount = blankSize;
				currentRepeatCount = repeatSize;
				
				//포지션을 설정한다 => 조건을 만족할 변경하지 않고 아니면 Transform을 새로 랜덤한다.
				for(int i=0; i<20;i++){
					// The index is below the smaller of area.Length - 1 and the curve value. After
					// 20 tries with no free index, oldPos keeps its old value.
					int listedArea = UnityEngine.Random.Range(0, Mathf.Min(area.Length -1, (int)areaRangeCurve.Evaluate(gd.Distance)));
					
					//같은 옛날 값 방지
					if (listedArea == oldPos) continue;
					
					//그룹내 스폰하는 다른 볼륨안의 포지션과 중복되는지 확인
					bool isDupleted = false;
					
					for (int j=0; j<group.Length; j++){
						// Only members past their own startDist count, so idle members do not
						// block positions.
						if (group[j].IsActived() && group[j].oldPos == listedArea){
							isDupleted = true;
							break;
						}
					}
					
					if (isDupleted) continue;
					
					oldPos = listedArea;
					break;
				}
				
				if (blankSize > 0) return;
				
			}
			else {
				if (isDebug)
					Debug.Log("repeat  -> " + gameObject);

				currentRepeatCount--;
			}
			
			if (isDebug)
				Debug.Log("g  -> " + gameObject + " / " + lastSpawnShotDist);
			
			// The first cycle has not gone through a reposition yet, so it picks its position here
			// without any duplicate checks.
			if (oldPos == -1){ //아직 최초에 좌표를 지정하지 않았음.
				oldPos = UnityEngine.Random.Range(0, Mathf.Min(area.Length -1, (int)areaRangeCurve.Evaluate(gd.Distance)));
			}

			//위치를 설정하고 Target을 생성한다.
			Vector3 targetPos = area[oldPos].position;
			Transform targetEntry = PoolManagerUtility.Spawn("", targetPrefab, targetPos, Quaternion.identity, null);
			
			targetEntry.tag = "Target";
			targetEntry.SetParent(targetAnchor);
			
			
		}
	}
}
