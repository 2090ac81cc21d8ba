using System;
using System.Text.Json.Serialization;

/// <summary>
/// The player's settings, kept in the "settingData" file. Instance reads it at first use (and
/// again when the file changed) and applies its language to Localization.
/// </summary>
[Serializable]
public class SettingData : DCSettingData {
	static SettingData loaded;

	public string language = "english";		// "english" or "korean"
	public int rankDisplay;					// a RANK_TIME_FILTER_TYPE
	public int rankDisplayType;				// the leaderboard type shown
	[JsonIgnore] public DCAction<string> OnSettingChange;

	public SettingData() {
		soundVolume = 1f;
		musicVolume = 1f;
	}

	public static SettingData Instance {
		get {
			SettingData data = DCFileManager.readFileBodyT<SettingData>("settingData");
			if (data != loaded) {
				loaded = data;
				Localization.language = data.language;
			}
			return data;
		}
	}

	[JsonIgnore]
	public float effectVolume {
		get { return soundVolume; }
		set { soundVolume = value; }
	}

	public void SaveSetting() {
		DCFileManager.writeCacheFile("settingData");
	}
}
