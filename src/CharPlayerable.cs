/*
 * Holds the in-game playable character. Awake registers this as the static Instance and rebuilds
 * the character under anchor whenever the selected character changes. PlayerEnterGame slides the
 * character from its offstage offset to the anchor origin, and iTween's oncomplete then sends Init
 * to it. PlayerPopGame instead snaps it into place at once, with sounds, a particle and an
 * animation, before calling Init. IsInited lets other code wait for the current character to
 * finish initializing.
 */
using UnityEngine;

public class CharPlayerable : MonoBehaviour {

	public static CharPlayerable Instance;
	public Transform anchor;
	public CharControl currentControl;

	void Awake(){
		
		if (!StartFlag.isStart) return;
		
		Instance = this;
		
		DataClass.Instance.userData.OnSelectedCharChange.OnAction += UpdateUI;
		UpdateUI(DataClass.Instance.userData.SelectedChar);
	}

	void OnDestroy(){
		if (!StartFlag.isStart) return;
		
		DataClass.Instance.userData.OnSelectedCharChange.OnAction -= UpdateUI;
	}

	void UpdateUI(string code){
		CharStatic charStatic = CharStatic.dict[code];
		
		Transform obj = anchor.FillObject(charStatic.playablePrefab);
		currentControl = obj.GetComponent<CharControl>();
		// Starts 8 units left of the anchor, so PlayerEnterGame has a distance to slide in to
		// zero.
		obj.localPosition = new Vector3(-8f, 0f, 0f);
	}


	public static bool IsInited(){
		// Stays false until an Instance exists, it has a current control, and that control reports
		// isInited.
		if (Instance != null && Instance.currentControl != null && Instance.currentControl.isInited){
			return true;
		}
		return false;
	}
	
	public void PlayerEnterGame(){
		iTween.MoveTo(currentControl.gameObject, iTween.Hash(
			"delay",0.2f,
			"islocal", true, 
			"position", Vector3.zero, 
			"time", 1f, 
			"easetype", iTween.EaseType.easeOutSine,
			"oncomplete", "Init"
			));
		
	}
	public void PlayerPopGame(){
		DCUtility.soundPopAtOrigin("whoo");
		DCUtility.soundPopAtOrigin("fanfare");

		currentControl.transform.localPosition = Vector3.zero;
		
		PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("ptc-recover"), transform.position, Quaternion.identity, null);

		// Restarts the "achieve" state from time 0 on layer 1 and on layer 0, so both layers play
		// in step.
		currentControl.charAnim.Play("achieve",1, 0f);
		currentControl.charAnim.Play("achieve",0, 0f);

		currentControl.Init();
		
	}
}
