/*
 * Keeps sound, music and control settings in a serializable record, reachable through a static
 * Instance that Awake assigns.
 */
using UnityEngine;

[System.Serializable]
public class DCSettingData
{
	public bool enableSound;
	public bool enableMusic;

	public float soundVolume;
	public float musicVolume;
	public DCControlType controlType;
}

public class DCSetting : MonoBehaviour {
	public DCSettingData data;
	
	public static DCSetting Instance;

	void Awake() {
		Instance = this;
	}
}
