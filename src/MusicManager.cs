using UnityEngine;

/// <summary>
/// The music player on the object with the music AudioSource. The volume is kept statically, so it
/// holds when no player is in the scene; a player starts at the saved setting (on or off).
/// </summary>
public class MusicManager : MonoBehaviour {
	static MusicManager instance;
	static float fadeSpeed;

	public static float volume = 1f;

	AudioSource source;

	void Awake() {
		instance = this;
		source = GetComponent<AudioSource>();
		if (SettingData.Instance != null) volume = SettingData.Instance.musicVolume > 0 ? 1f : 0f;
		if (source != null) source.volume = volume;
	}

	void Update() {
		if (source != null && source.volume != volume) source.volume = Mathf.MoveTowards(source.volume, volume, fadeSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Sets the music volume, at once or fading over fadeTime seconds (game time).
	/// </summary>
	public static void setVolume(float vol, float fadeTime) {
		volume = vol;
		if (instance == null || instance.source == null) return;
		if (fadeTime > 0f) {
			fadeSpeed = Mathf.Abs(vol - instance.source.volume) / fadeTime;
		} else {
			instance.source.volume = vol;
		}
	}
}
