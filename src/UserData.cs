using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The saved player data. The counts behind the properties are saved through the properties;
/// a new save starts with full arrows and a score multiplier of 1.
/// </summary>
[Serializable]
public class UserData {
	public int version;
	public GameRecord record = new GameRecord();
	public List<string> purchasedItemList = new List<string>();
	public Dictionary<string, int> flags = new Dictionary<string, int>();

	// OA dates
	public double firstPlayTime;
	public double lastAttendanceDate;
	public double lastAttendanceDatePDT;
	public double lastArrowSupplyTime;
	public double nextArrowSupplyTime;

	// Normal mode
	public ObscuredInt clearStageNum, lastStageNum, lastClearStageNum, lastCoin;
	public ObscuredLong lastScore, bestScoreEver, bestScoreToday;
	public ObscuredFloat lastDistance, bestDistanceEver, bestDistanceToday;

	// Running mode
	public ObscuredInt clearRunningStageNum, lastRunningStageNum, lastClearRunningStageNum, lastRunningCoin;
	public ObscuredLong lastRunningScore, bestRunningScoreEver, bestRunningScoreToday;
	public ObscuredFloat lastRunningDistance, bestRunningDistanceEver, bestRunningDistanceToday;

	ObscuredInt arrowNum = DCConst.maxArrowNum;
	ObscuredInt gemNum;
	ObscuredInt scoreMultiplier = 1;
	ObscuredInt scoreRunningMultiplier = 1;
	string selectedChar;
	string selectedBg;

	[JsonIgnore] public DCAction<int> OnArrowNumChange, OnGemNumChange, OnScoreMultiplierChange, OnScoreRunningMultiplierChange;
	[JsonIgnore] public DCAction<string> OnSelectedCharChange, OnSelectedBgChange;

	public int ArrowNum {
		get { return arrowNum; }
		set { arrowNum = value; OnArrowNumChange.doAction(value); }
	}
	public int GemNum {
		get { return gemNum; }
		set { gemNum = value; OnGemNumChange.doAction(value); }
	}
	public int ScoreMultiplier {
		get { return scoreMultiplier; }
		set { scoreMultiplier = value; OnScoreMultiplierChange.doAction(value); }
	}
	public int ScoreRunningMultiplier {
		get { return scoreRunningMultiplier; }
		set { scoreRunningMultiplier = value; OnScoreRunningMultiplierChange.doAction(value); }
	}
	public string SelectedChar {
		get { return selectedChar; }
		set { selectedChar = value; OnSelectedCharChange.doAction(value); }
	}
	public string SelectedBg {
		get { return selectedBg; }
		set { selectedBg = value; OnSelectedBgChange.doAction(value); }
	}

	/// <summary>
	/// Fills what a new or older save lacks. The default character (the first free one, else the
	/// first) and background ("bg01", else the first) are owned, and a selection that is unknown
	/// or not owned falls back to them.
	/// </summary>
	public void DataInit() {
		if (record == null) record = new GameRecord();
		if (purchasedItemList == null) purchasedItemList = new List<string>();
		if (flags == null) flags = new Dictionary<string, int>();
		if (firstPlayTime == 0) firstPlayTime = DateTime.Now.ToOADate();

		if (CharStatic.list != null && CharStatic.list.Count > 0) {
			CharStatic free = CharStatic.list.FirstOrDefault(c => c.hireCost.type == DCCostType.free);
			string def = (free != null ? free : CharStatic.list[0]).id;
			selectedChar = Owned(selectedChar, CharStatic.dict, def);
		}
		if (BackgroundStatic.list != null && BackgroundStatic.list.Count > 0) {
			string def = BackgroundStatic.dict.ContainsKey("bg01") ? "bg01" : BackgroundStatic.list[0].id;
			selectedBg = Owned(selectedBg, BackgroundStatic.dict, def);
		}
	}

	string Owned<V>(string selected, Dictionary<string, V> dict, string def) {
		if (!purchasedItemList.Contains(def)) purchasedItemList.Add(def);
		return selected != null && dict.ContainsKey(selected) && purchasedItemList.Contains(selected) ? selected : def;
	}

	public bool CheckLatAttendanceDate() {
		return DateTime.FromOADate(lastAttendanceDate).Date != DateTime.Today;
	}

	public void UpdateLastAttendanceDate() {
		lastAttendanceDate = DateTime.Today.ToOADate();
	}

	// An unknown flag is -1: the rate prompt waits for a negative flag, a tip hides at a positive one.
	public int GetFlag(string name) {
		int value;
		return flags != null && flags.TryGetValue(name, out value) ? value : -1;
	}

	public void SetFlag(string name, int value) {
		flags[name] = value;
	}

	public void ConsumeArrow() {
		ConsumeCost(AppData.Instance.startGameCost);
	}

	/// <summary>
	/// Pays the cost, false when short. Spending arrows from the cap starts the supply timer.
	/// </summary>
	public bool ConsumeCost(DCCost cost) {
		switch (cost.type) {
		case DCCostType.free:
			return true;
		case DCCostType.gem:
			if (GemNum < cost.amount) return false;
			GemNum -= cost.amount;
			return true;
		case DCCostType.arrow:
			if (ArrowNum < cost.amount) return false;
			bool wasFull = ArrowNum >= DCConst.maxArrowNum;
			ArrowNum -= cost.amount;
			ArrowSupplyTimer timer = ArrowSupplyTimer.Instance;
			if (timer != null && ArrowNum < DCConst.maxArrowNum && (wasFull || timer.state == TimerState.Complete)) {
				timer.StartTimer(DCConst.arrowSupplyTime);
			}
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// The supply timer's arrow; below the cap the timer starts again.
	/// </summary>
	public void GetArrow() {
		if (ArrowNum < DCConst.maxArrowNum) ArrowNum++;
		ArrowSupplyTimer timer = ArrowSupplyTimer.Instance;
		if (ArrowNum >= DCConst.maxArrowNum) {
			timer.state = TimerState.Complete;
			return;
		}
		timer.StartTimer(DCConst.arrowSupplyTime);
	}
}
