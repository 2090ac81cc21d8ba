/*
 * Delayed notice: after destroyTime seconds it shows a toast with msg and sound, offers a cloud
 * save dialog when the Google Play connection is up, and removes itself. The timer starts on
 * enable and again on Init, counting either scaled game time or real time.
 */
using UnityEngine;

public class SaveAndAskCloudSave : MonoBehaviour {
	public float destroyTime;
	public string msg;
	public string sound;
	bool isRealTime = false;
	float startTime;
	bool isCompleted = false;
	public void Quit(){
		GameObjectProvider.Instance.KillObject (gameObject);
	}
	public void Init(float _destroyTime, string _msg, string _sound, bool _isRealTime = false){
		destroyTime = _destroyTime;
		msg = _msg;
		sound = _sound;
		isRealTime = _isRealTime;
		isCompleted = false;
		// Real time keeps counting while Time.timeScale is 0; game time does not.
		if (isRealTime) {
			startTime = Time.realtimeSinceStartup;
		} else {
			startTime = Time.time;
		}
	}
	void OnEnable(){
		isCompleted = false;
		if (isRealTime) {
			startTime = Time.realtimeSinceStartup;
		} else {
			startTime = Time.time;
		}
	}
	void Update () {
		if(isCompleted)return;
		if ((isRealTime && Time.realtimeSinceStartup - startTime > destroyTime)
			|| ((!isRealTime) && Time.time - startTime > destroyTime)) {
			
			// isCompleted stops the toast and dialog from repeating on frames before the object is
			// removed.
			isCompleted = true;
			ToasterMessage.Instance.SetSimpleMessage (msg, sound);
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
				Dialogue dlg = PrefabProvider.Instance.InstancePrefab("dlg",null,"UIAnchor").GetComponent<Dialogue>();
				dlg.Init(Localization.Get("cloudSave"),SpriteProvider.Instance.GetSprite("googleplayicon")
					,Localization.Get("saveType-1-2"),Localization.Get("save"),Localization.Get("cancel"),
					(int num) => {
					// Button 0 is the save choice, and the dialog's object is passed along with
					// the save request.
					if(num == 0){
						SaveGameManager.Instance.ActionNewGameSaveRequest(dlg.gameObject);
					}
				},false);
			}
			Quit ();
		}
	}
}
