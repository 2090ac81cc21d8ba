// SettingData.rankDisplay holds one of these.
public enum RANK_TIME_FILTER_TYPE {
	WORLD = 0
}
