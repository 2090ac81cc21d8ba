/*
 * Lays out track markers at two local units per meter: last-run grave, today's best, all-time
 * best, goal, and the next coin and health packs. Markers too close to the start or the goal are
 * hidden on enable, and each is hidden again when its pass event fires. Repeating distance panels
 * that scroll past leftAnchorPos are moved forward by whole moveOffset steps and relabeled with
 * their new distance. Event handlers are attached in OnEnable and detached in OnDisable, and both
 * are skipped until StartFlag.isStart is set.
 */
using UnityEngine;

public class BackgroundPanelControl : MonoBehaviour
{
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
    /// Set by the first Update and never cleared, so panel wrapping skips exactly one frame in this
    /// component's lifetime.
    /// </summary>
    bool isStart = false;

    void OnEnable()
    {
		if (!StartFlag.isStart)
		return;

        coinPackObj.gameObject.SetActive(false);
        healthPackObj.gameObject.SetActive(false);

        UserData ud = DataClass.Instance.userData;
        GameData gd = DataClass.Instance.gameData;
        // Hidden within 0.1 m of the start distance or the goal; otherwise a lastDistance of 150
        // places the grave at local x 300.
        if (ud.lastDistance <= gd.startDist +0.1f || ud.lastDistance >= gd.gameGoalDistance - 0.1f)
        {
            graveObj.gameObject.SetActive(false);
        }
        else
        {
			graveObj.gameObject.SetActive(true);
            graveObj.localPosition = new Vector3((float)DataClass.Instance.userData.lastDistance * 2f, graveObj.localPosition.y, graveObj.localPosition.z);
        }

		if (ud.bestDistanceToday <= gd.startDist +0.1f || ud.bestDistanceToday >= gd.gameGoalDistance - 0.1f)
        {
            bestTodayObj.gameObject.SetActive(false);
        }
        else
        {
            bestTodayObj.gameObject.SetActive(true);
			bestTodayObj.localPosition = new Vector3((float)DataClass.Instance.userData.bestDistanceToday * 2f, bestTodayObj.localPosition.y, bestTodayObj.localPosition.z);
        }

		if (ud.bestDistanceEver <= gd.startDist + 0.1f || ud.bestDistanceEver >= gd.gameGoalDistance - 0.1f)
        {
            bestEverObj.gameObject.SetActive(false);
        }
        else
        {
			bestEverObj.gameObject.SetActive(true);
            bestEverObj.localPosition = new Vector3((float)DataClass.Instance.userData.bestDistanceEver * 2f, bestEverObj.localPosition.y, bestEverObj.localPosition.z);
        }

        // The goal marker always shows, at twice gameGoalDistance.
        goalObj.localPosition = new Vector3(DataClass.Instance.gameData.gameGoalDistance * 2f, goalObj.localPosition.y, goalObj.localPosition.z);

        DataClass.Instance.gameData.OnPlayerPassLastDistance.OnAction += PlayerPassLastDistance;
        DataClass.Instance.gameData.OnPlayerPassTodayBestDistance.OnAction += PlayerPassTodayBestDistance;
        DataClass.Instance.gameData.OnPlayerPassAlltimeBestDistance.OnAction += PlayerPassAlltimeBestDistance;

        DataClass.Instance.gameData.OnBoostChange.OnAction += UpdateBoost;
        DataClass.Instance.gameData.OnPlayerPassCoinPackDistance.OnAction += UpdateCoinPack;
        DataClass.Instance.gameData.OnPlayerPassHealthPackDistance.OnAction += UpdateHealthPack;
        DataClass.Instance.userData.OnScoreMultiplierChange.OnAction += UpdateScoreMulti;
        // Calls the handler directly so the label is set without waiting for a change event.
        UpdateScoreMulti(DataClass.Instance.userData.ScoreMultiplier);
    }

    void OnDisable()
    {
		if (!StartFlag.isStart)
			return;
        DataClass.Instance.gameData.OnPlayerPassLastDistance.OnAction -= PlayerPassLastDistance;
        DataClass.Instance.gameData.OnPlayerPassTodayBestDistance.OnAction -= PlayerPassTodayBestDistance;
        DataClass.Instance.gameData.OnPlayerPassAlltimeBestDistance.OnAction -= PlayerPassAlltimeBestDistance;

        DataClass.Instance.gameData.OnBoostChange.OnAction -= UpdateBoost;
        DataClass.Instance.gameData.OnPlayerPassCoinPackDistance.OnAction -= UpdateCoinPack;
        DataClass.Instance.gameData.OnPlayerPassHealthPackDistance.OnAction -= UpdateHealthPack;
        DataClass.Instance.userData.OnScoreMultiplierChange.OnAction -= UpdateScoreMulti;
    }

    void UpdateBoost()
    {
        GameData gd = DataClass.Instance.gameData;
        if (gd.GetOptionValue(BoostOption.Option.CoinAtGrave) > 0f)
        {
            // The coin boost is truncated for display, so 3.9 shows as +3.
            int num = ((int)gd.GetOptionValue(BoostOption.Option.CoinAtGrave));
            graveCoinObj.SetActive(true);
            for (int i = 0; i < graveCoinText.Length; i++)
            {
                graveCoinText[i].text = string.Format("+{0}", num);
            }
        }
        else
        {
            graveCoinObj.SetActive(false);
        }

        // The heart marker carries no count and only toggles visibility.
        if (gd.GetOptionValue(BoostOption.Option.RecoverAtGrave) > 0f)
        {
            graveHeartObj.SetActive(true);
        }
        else
        {
            graveHeartObj.SetActive(false);
        }

        if (gd.GetOptionValue(BoostOption.Option.CoinSupplyPerDist) > 0f)
        {
            coinPackObj.gameObject.SetActive(true);
            // The pack sits at the start distance plus the supply interval, so an interval of 100
            // and a start of 20 give local x 240. Later positions come from UpdateCoinPack.
            coinPackObj.localPosition = new Vector3((gd.GetOptionValue(BoostOption.Option.CoinSupplyPerDist)+AppData.Instance.GetStartDistance((int)gd.currentStageNum, gd.gameMode)) * 2f, coinPackObj.localPosition.y, coinPackObj.localPosition.z);
        }
        else
        {
            coinPackObj.gameObject.SetActive(false);
        }

        if (gd.GetOptionValue(BoostOption.Option.HealthPackSupplyPerDist) > 0f)
        {
            healthPackObj.gameObject.SetActive(true);
            // Same placement as the coin pack, using the health-pack supply interval.
            healthPackObj.localPosition = new Vector3((gd.GetOptionValue(BoostOption.Option.HealthPackSupplyPerDist) + AppData.Instance.GetStartDistance((int)gd.currentStageNum, gd.gameMode)) * 2f, healthPackObj.localPosition.y, healthPackObj.localPosition.z);
        }
        else
        {
            healthPackObj.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Each pass handler hides its marker only once the player character reports it is initialised.
    /// </summary>
    void PlayerPassLastDistance()
    {
        if (CharPlayerable.IsInited())
        {
            graveObj.gameObject.SetActive(false);
        }
    }

    void PlayerPassTodayBestDistance()
    {
        if (CharPlayerable.IsInited())
        {
            bestTodayObj.gameObject.SetActive(false);
        }
    }

    void PlayerPassAlltimeBestDistance()
    {
        if (CharPlayerable.IsInited())
        {
            bestEverObj.gameObject.SetActive(false);
        }
    }

    void UpdatePanel(int panelNum)
    {
        // Reads the meter value back from local x and truncates it, so x 301 labels 150 m.
        int distanceNum = ((int)(rendersTrans[panelNum].localPosition.x / 2f));
        panelTextMesh[panelNum].text = string.Format("{0}<size=64>m</size>", distanceNum);

        float baseScale = 0.1f;
        // Shrinks the text by 0.015 for each digit beyond two: 1 to 99 m keep 0.1, 100 to 999 m
        // get 0.085, and 1500 m gets 0.07.
        float mod = Mathf.Max(0, Mathf.FloorToInt(Mathf.Log(distanceNum, 10)) - 1);
        float result = baseScale - mod * 0.015f;
        panelTextMesh[panelNum].gameObject.transform.localScale = Vector3.one * result;
    }

    void UpdateScoreMulti(int num)
    {
        // num is zero-based: num 2 shows X3 and moves the sign to local x 60.
        scoreMultiObj.localPosition = new Vector3((num + 1) * 20, scoreMultiObj.localPosition.y, scoreMultiObj.localPosition.z);
        for (int i = 0; i < scoreMultiText.Length; i++)
        {
			scoreMultiText[i].text = string.Format("{0} <size=56>X</size>{1}", Localization.Get("score"), (num + 1));
        }
    }

    void UpdateCoinPack()
    {
        // Unlike the boost setup, this takes the absolute next pack point from game data.
        coinPackObj.localPosition = new Vector3((float)DataClass.Instance.gameData.nextCoinPackPoint * 2f, coinPackObj.localPosition.y, coinPackObj.localPosition.z);
    }

    void UpdateHealthPack()
    {
        healthPackObj.localPosition = new Vector3((float)DataClass.Instance.gameData.nextHealthPackPoint * 2f, healthPackObj.localPosition.y, healthPackObj.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStart)
        {
            isStart = true;
            return;
        }

        for (int i = 0; i < rendersTrans.Length; i++)
        {
            if (rendersTrans[i].position.x < leftAnchorPos)
            {
                // Moves the panel right by the fewest whole moveOffset steps that bring it back to
                // or past the anchor; an anchor of -10, a panel at -13 and a step of 20 give 7.
                // The test uses world x, while the label reads local x.
                rendersTrans[i].transform.position += (Mathf.Ceil((leftAnchorPos - rendersTrans[i].position.x) / moveOffset.x) * moveOffset);
                UpdatePanel(i);
            }
        }
    }
}
