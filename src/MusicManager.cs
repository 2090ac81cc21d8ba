using UnityEngine;

/// <summary>
/// The music player on the object with the music AudioSource. The volume is kept statically, so it
/// holds when no player is in the scene; a player starts at the saved setting (on or off).
/// </summary>
public class MusicManager : MonoBehaviour {
	static MusicManager instance;

	public static float volume = 1f;

	AudioSource source;

	void Awake() {
		instance = this;
		source = GetComponent<AudioSource>();
		if (SettingData.Instance != null) volume = SettingData.Instance.musicVolume > 0 ? 1f : 0f;
		if (source != null) source.volume = volume;
	}

	/// <summary>
	/// Sets the music volume at once; fadeTime is not used.
	/// </summary>
	public static void setVolume(float vol, float fadeTime) {
		volume = vol;
		if (instance != null && instance.source != null) instance.source.volume = vol;
	}
}
