/*
 * Option panel that toggles sound, music and language in SettingData. The settings are saved
 * whenever the panel is disabled. Each button flips one setting, then redraws the tabs and the
 * language label through UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionUI : DCAnimateClose
{
	public Text langaugeNameText;
	public DCTab soundStateTab;
	public DCTab musicStateTab;
	public GameObject lanOption;
	
	void OnEnable ()
	{
		if (null == SettingData.Instance) return;
		lanOption.SetActive(true);
		UpdateUI();
	}
	
	void OnDisable ()
	{
		if (null == SettingData.Instance) return;
		SettingData.Instance.SaveSetting();
	}
		
	void UpdateUI ()
	{
		// Tab 0 means on and tab 1 means off; any positive volume counts as on.
		soundStateTab.TabSelect(SettingData.Instance.effectVolume > 0 ? 0 : 1);
		musicStateTab.TabSelect(SettingData.Instance.musicVolume > 0 ? 0 : 1);
		langaugeNameText.text = Localization.Get(SettingData.Instance.language);
	}
	
	public void ButtonAct_Langugage ()
	{
		// Only korean switches to english; any other value, including english, becomes korean.
		switch (SettingData.Instance.language) {
			case "korean":
				SettingData.Instance.language = "english";
				break;
			default:
				SettingData.Instance.language = "korean";
				break;
		}
		// Localization gets the new language before UpdateUI looks up the language name through
		// it.
		Localization.language = SettingData.Instance.language;
		
		UpdateUI();
	}
	
	public void ButtonAct_Effect ()
	{
		if (SettingData.Instance.effectVolume > 0)
			SettingData.Instance.effectVolume = 0;
		else
			SettingData.Instance.effectVolume = 1;
		UpdateUI();
		SettingData.Instance.OnSettingChange.doAction("effect"); // for play indicate sound
	}
	
	public void ButtonAct_Music ()
	{
		if (SettingData.Instance.musicVolume > 0)
			SettingData.Instance.musicVolume = 0;
		else
			SettingData.Instance.musicVolume = 1;
		// Music volume is pushed straight to the music manager, while an effect change is only
		// announced through OnSettingChange.
		MusicManager.setVolume(SettingData.Instance.musicVolume == 0 ? 0 : 1, 0);
		UpdateUI();
	}	
}
