/*
 * Scrolls a row of distance panels and places markers along a track where local x equals distance
 * times 2. The markers are last run, today's best, all-time best, goal, score multiplier, and coin
 * and health packs. OnEnable places markers from saved user data and subscribes handlers to game
 * and user data events, and OnDisable removes the same handlers; both do nothing until
 * StartFlag.isStart is set. Handlers hide passed markers or move the pack and multiplier markers.
 * Update moves panels that fall left of leftAnchorPos to the right and relabels them with their
 * new distance.
 */
using UnityEngine;

public class BackgroundRunningPanelControl : MonoBehaviour {
	public float leftAnchorPos;
	public Transform[] rendersTrans;
	public TextMesh[] panelTextMesh;
	public Vector3 moveOffset;
	public Transform graveObj;
	public Transform bestTodayObj;
	public Transform bestEverObj;
	public Transform scoreMultiObj;
	public TextMesh[] scoreMultiText;
	public Transform goalObj;
	public GameObject graveCoinObj;
	public TextMesh[] graveCoinText;
	public GameObject graveHeartObj;
	public Transform coinPackObj;
	public Transform healthPackObj;
	/// <summary>
	/// Lets Update skip its first frame before any panel is moved.
	/// </summary>
	private bool isStart;
	
	void OnEnable() {
		if (StartFlag.isStart==false) {
			return;
		}
		// Pack markers start hidden; UpdateBoost shows them only when the matching boost option is
		// positive.
		coinPackObj.gameObject.SetActive(false);
		healthPackObj.gameObject.SetActive(false);
		UserData ud = DataClass.Instance.userData;
		GameData gd = DataClass.Instance.gameData;
		// A marker shows only strictly inside the track, with a 0.1 margin at each end: with
		// startDist 0 and goal 1000, only 0.1 < d < 999.9 shows it.
		if (ud.lastRunningDistance > gd.startDist + 0.1f && ud.lastRunningDistance < gd.gameGoalDistance - 0.1f) {
			graveObj.gameObject.SetActive(true);
			// Uses the same factor of 2 as every other marker here, so 120 m sits at x 240.
			float distPos = DataClass.Instance.userData.lastRunningDistance * 2f;
			graveObj.localPosition = new Vector3(distPos, graveObj.localPosition.y, graveObj.localPosition.z);
		} else {
			graveObj.gameObject.SetActive(false);
		}
		
		if (ud.bestRunningDistanceToday > gd.startDist + 0.1f && ud.bestRunningDistanceToday < gd.gameGoalDistance - 0.1f) {
			bestTodayObj.gameObject.SetActive(true);
			float distPos = DataClass.Instance.userData.bestRunningDistanceToday * 2f;
			bestTodayObj.localPosition = new Vector3(distPos, bestTodayObj.localPosition.y, bestTodayObj.localPosition.z);
		} else {
			bestTodayObj.gameObject.SetActive(false);
		}
		
		if (ud.bestRunningDistanceEver > gd.startDist + 0.1f && ud.bestRunningDistanceEver < gd.gameGoalDistance - 0.1f) {
			bestEverObj.gameObject.SetActive(true);
			float distPos = DataClass.Instance.userData.bestRunningDistanceEver * 2f;
			bestEverObj.localPosition = new Vector3(distPos, bestEverObj.localPosition.y, bestEverObj.localPosition.z);
		} else {
			bestEverObj.gameObject.SetActive(false);
		}
		
		float goalDistPos = DataClass.Instance.gameData.gameGoalDistance * 2f;
		goalObj.localPosition = new Vector3(goalDistPos, goalObj.localPosition.y, goalObj.localPosition.z);
		
		// Each += here has a matching -= in OnDisable, so a disabled panel keeps no handlers on
		// the shared data.
		DataClass.Instance.gameData.OnPlayerPassLastDistance.OnAction += PlayerPassLastDistance;
		DataClass.Instance.gameData.OnPlayerPassTodayBestDistance.OnAction += PlayerPassTodayBestDistance;
		DataClass.Instance.gameData.OnPlayerPassAlltimeBestDistance.OnAction += PlayerPassAlltimeBestDistance;
		DataClass.Instance.gameData.OnBoostChange.OnAction += UpdateBoost;
		DataClass.Instance.gameData.OnPlayerPassCoinPackDistance.OnAction += UpdateCoinPack;
		DataClass.Instance.gameData.OnPlayerPassHealthPackDistance.OnAction += UpdateHealthPack;
		DataClass.Instance.userData.OnScoreRunningMultiplierChange.OnAction += UpdateScoreMulti;
		// Called once directly so the multiplier marker matches the current value without waiting
		// for a change event.
		UpdateScoreMulti(DataClass.Instance.userData.ScoreRunningMultiplier);
		
	}
	
	void OnDisable() {
		if (StartFlag.isStart==false) {
			return;
		}
		DataClass.Instance.gameData.OnPlayerPassLastDistance.OnAction -= PlayerPassLastDistance;
		DataClass.Instance.gameData.OnPlayerPassTodayBestDistance.OnAction -= PlayerPassTodayBestDistance;
		DataClass.Instance.gameData.OnPlayerPassAlltimeBestDistance.OnAction -= PlayerPassAlltimeBestDistance;
		DataClass.Instance.gameData.OnBoostChange.OnAction -= UpdateBoost;
		DataClass.Instance.gameData.OnPlayerPassCoinPackDistance.OnAction -= UpdateCoinPack;
		DataClass.Instance.gameData.OnPlayerPassHealthPackDistance.OnAction -= UpdateHealthPack;
		DataClass.Instance.userData.OnScoreRunningMultiplierChange.OnAction -= UpdateScoreMulti;
	}
	
	void UpdateBoost() {
		GameData gd = DataClass.Instance.gameData;
		// Each boost option toggles its own marker; a value of zero or less hides it.
		if (gd.GetOptionValue(BoostOption.Option.CoinAtGrave) > 0) {
			int coinValue = (int)gd.GetOptionValue(BoostOption.Option.CoinAtGrave);
			graveCoinObj.SetActive(true);
			for (int i=0;i<graveCoinText.Length;i++) {
				graveCoinText[i].text = string.Format("+{0}", coinValue);
			}
		} else {
			graveCoinObj.SetActive(false);
		}
		if (gd.GetOptionValue(BoostOption.Option.RecoverAtGrave) > 0) {
			graveHeartObj.SetActive(true);
		} else {
			graveHeartObj.SetActive(false);
		}
		if (gd.GetOptionValue(BoostOption.Option.CoinSupplyPerDist) > 0) {
			coinPackObj.gameObject.SetActive(true);
			// The pack marker sits the option's value past the stage start: an option of 100 with
			// a start of 50 gives x (100 + 50) * 2 = 300.
			float distPos = (gd.GetOptionValue(BoostOption.Option.CoinSupplyPerDist) + AppData.Instance.GetStartDistance(gd.currentStageNum, gd.gameMode)) * 2f;
			coinPackObj.localPosition = new Vector3(distPos, coinPackObj.localPosition.y, coinPackObj.localPosition.z);
		} else {
			coinPackObj.gameObject.SetActive(false);
		}
		if (gd.GetOptionValue(BoostOption.Option.HealthPackSupplyPerDist) > 0) {
			healthPackObj.gameObject.SetActive(true);
			float distPos = (gd.GetOptionValue(BoostOption.Option.HealthPackSupplyPerDist) + AppData.Instance.GetStartDistance(gd.currentStageNum, gd.gameMode)) * 2f;
			healthPackObj.localPosition = new Vector3(distPos, healthPackObj.localPosition.y, healthPackObj.localPosition.z);
		} else {
			healthPackObj.gameObject.SetActive(false);
		}
	}
	
	void PlayerPassLastDistance () {
		// The marker is hidden only once CharPlayerable reports it is initialized; an event before
		// that leaves it visible.
		if (CharPlayerable.IsInited() == true) {
			graveObj.gameObject.SetActive(false);
		}
	}
	
	void PlayerPassTodayBestDistance () {
		if (CharPlayerable.IsInited() == true) {
			bestTodayObj.gameObject.SetActive(false);
		}
	}
	
	void PlayerPassAlltimeBestDistance () {
		if (CharPlayerable.IsInited() == true) {
			bestEverObj.gameObject.SetActive(false);
		}
	}

	void UpdatePanel(int panelNum) {
		// Recovers the distance by undoing the factor of 2, truncating: x 301 gives 150.
		int dist = (int)(rendersTrans[panelNum].localPosition.x / 2f);
		panelTextMesh[panelNum].text = string.Format("{0}<size=64>m</size>", dist);
		// Text shrinks by 0.015 per digit past two: 1500 m has four digits, giving 0.1 - 2*0.015 =
		// 0.07. Dist 0 counts as one digit, keeping the scale at 0.1.
		float valueScale = 0.1f - Mathf.Max(0, Mathf.FloorToInt(Mathf.Log(Mathf.Max(dist,1),10.0f))-1)*0.015f;
		panelTextMesh[panelNum].transform.localScale = Vector3.one * valueScale;
	}

	void UpdateScoreMulti(int num) {
		// Marker x grows 20 per step and the label shows num + 1: num 0 gives x 20 and X1, num 2
		// gives x 60 and X3.
		scoreMultiObj.localPosition = new Vector3((num+1)*20, scoreMultiObj.localPosition.y, scoreMultiObj.localPosition.z);
		for (int i=0;i<scoreMultiText.Length;i++) {
			scoreMultiText[i].text = string.Format("{0} <size=56>X</size>{1}", Localization.Get("score"), num+1);
		}
	}

	void UpdateCoinPack() {
		coinPackObj.localPosition = new Vector3(DataClass.Instance.gameData.nextCoinPackPoint * 2f, coinPackObj.localPosition.y, coinPackObj.localPosition.z);
	}

	void UpdateHealthPack() {
		healthPackObj.localPosition = new Vector3(DataClass.Instance.gameData.nextHealthPackPoint * 2f, healthPackObj.localPosition.y, healthPackObj.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
		if (isStart==false) {
			isStart=true;
			return;
		}
		for (int i=0; i<rendersTrans.Length; i++) {
			if (rendersTrans[i].position.x < leftAnchorPos) {
				// Pushes the panel right by whole multiples of moveOffset until it is at or past
				// the anchor: anchor -10, x -25 and moveOffset.x 20 give Ceil(15 / 20) = 1 step,
				// so x becomes -5.
				rendersTrans[i].transform.position += Mathf.Ceil((leftAnchorPos - rendersTrans[i].position.x) / moveOffset.x) * moveOffset;
				// The label is rebuilt because the panel's x, and so its distance, has changed.
				UpdatePanel(i);
			}
		}
	}
}
