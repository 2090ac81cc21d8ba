/*
 * Holds the state of one play session (mode, stage, hearts, coins, arrows, score, distance and
 * active boosts) and turns each change into notifications. Each property setter clamps the value,
 * stores it in an obscured field, then calls the matching DCAction with the stored value. Some
 * setters also call GameControl.Instance or advance DCAchievementManager entries when a threshold
 * is crossed. The Distance setter reads the player's saved records from DataClass for the current
 * gameMode, so gameMode, gameGoalDistance and the boost list should be set before distance updates
 * begin. Boost effects are read through GetOptionValue, which GetMaxHeart and EnterGodMode rely
 * on.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class GameData
{
    public DCGameMode gameMode;//現在のゲームモード

    public float gameStartTime;//ゲーム開始時間

    public bool isInGame = false;

    public ObscuredInt currentStageNum;

    public float gameStartDistance;//ゲーム開始時の距離
    public float gameGoalDistance;//ゲームのゴール地点

    public int gameCount = 0;//継続回数

    [SerializeField]
    private ObscuredInt gameState;//0は準備中 1はプレイ中 2はサスペンド中
    public DCAction<int> OnGameStateChange;
    
    [SerializeField]
    private ObscuredInt coinNum;
    public DCAction<int> OnCoinNumChange;


    [SerializeField]
    private ObscuredInt heartNum;//0になったら死ぬ
    public DCAction<int> OnHeartNumChange;
    public DCAction OnPlayerDie;
    public DCAction OnPlayerRecover;

    [SerializeField]
    private ObscuredInt remainArrow;
    public DCAction<int> OnRemainArrowChange;

    [SerializeField]
    private ObscuredInt selectedArrowType;
    public DCAction<int> OnSelectedArrowTypeChange;
    
    [SerializeField]
    private int shotCount = 0;
    public DCAction<int> OnShotCountChange;


    public ObscuredBool isGodTime;//Trueなら無敵になる
    public ObscuredBool dontMove;//Trueならプレイヤーが移動できない

    [SerializeField]
    private ObscuredLong score;
    public DCAction<long> OnScoreChange;


    public bool isContinuedGame = false;

    
    public ObscuredFloat nextHealthPackPoint;//回復アイテムの獲得可能距離
    public ObscuredFloat nextCoinPackPoint;//コインアイテムの獲得可能距離
    [HideInNormalInspectorAttribute]
    public ObscuredFloat startDist;

    [SerializeField]
    float distance;

    [HideInNormalInspectorAttribute]
    public ObscuredBool playerPassedLastDistance;//前回の距離を越えたかどうか
    [HideInNormalInspectorAttribute]
    public ObscuredBool playerPassedTodayBestDistance;//本日の最高と前回の距離の超えたかどうか
    [HideInNormalInspectorAttribute]
    public ObscuredBool playerPassedAlltimeBestDistance;//最高の距離と本日の最高の距離の間
    [HideInNormalInspectorAttribute]
    public ObscuredBool playerPassedGoalDistance;

    float bgRunSpeed;
    public DCAction<float> OnBgRunSpeedChange;


    public DCAction<float> OnDistanceChange;
    public DCAction OnPlayerPassLastDistance;
    public DCAction OnPlayerPassTodayBestDistance;
    public DCAction OnPlayerPassAlltimeBestDistance;
    public DCAction OnPlayerPassScoreMultiDistance;
    public DCAction OnPlayerPassCoinPackDistance;
    public DCAction OnPlayerPassHealthPackDistance;
    public DCAction OnPlayerPassGoalDistance;


    [SerializeField]
    private ObscuredInt earnedGem;
    public DCAction<int> OnEarnedGemChange;

    [SerializeField]
    public List<BoostStatic> boostList;
    public DCAction OnBoostChange;
    
    public DCAction OnArrowShot;
    public ObscuredInt retryNum;

    public int GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            gameState = value;
            OnGameStateChange.doAction(gameState);
        }
    }

    public int CoinNum
    {
        get
        {
            return coinNum;
        }
        set
        {
            int oldValue = coinNum;
            coinNum = Mathf.Max(0, value);
            // Each milestone fires only on the assignment that moves the count from below it to at
            // or above it. A jump from 400 to 1200 advances both the 500 and 1000 entries at once,
            // while later changes above the line do nothing. The value is floored at zero first,
            // so listeners never see a negative total.
            if (oldValue < 500 && coinNum >= 500)
            {
                if (!DCAchievementManager.Instance.GetAchieveEntityByName("getCoin500").isComplete)
                    DCAchievementManager.Instance.GetAchieveEntityByName("getCoin500").Increase(1);
            }
            if (oldValue < 1000 && coinNum >= 1000)
            {
                if (!DCAchievementManager.Instance.GetAchieveEntityByName("getCoin1000").isComplete)
                    DCAchievementManager.Instance.GetAchieveEntityByName("getCoin1000").Increase(1);
            }
            OnCoinNumChange.doAction(coinNum);
        }
    }

    public int HeartNum
    {
        get
        {
            return heartNum;
        }
        set
        {
            // Whether the player was alive is captured before clamping so the death and recovery
            // branches can compare the old and new states.
            bool oldIsNonZero = heartNum > 0;

            // Clamped between zero and GetMaxHeart, so boosts that raise the maximum also raise
            // the cap here; listeners are notified before death or recovery is handled.
            heartNum = Mathf.Clamp(value, 0, GetMaxHeart());
            OnHeartNumChange.doAction(heartNum);

            // Death runs only on a transition from above zero to zero; setting zero again while
            // already dead does nothing.
            if (oldIsNonZero && heartNum == 0)
            {
                GameControl.Instance.PlayerDie();
                OnPlayerDie.doAction();
            }
            // Recovery needs an empty heart count to be filled to the maximum in one assignment.
            // With a maximum of 3, setting 3 from 0 recovers, while setting 2 from 0 leaves the
            // player dead with no callback.
            if (!oldIsNonZero && heartNum >= GetMaxHeart())
            {
                GameControl.Instance.PlayerRecover();
                OnPlayerRecover.doAction();
            }

        }
    }
    
    public int RemainArrow
    {
        get
        {
            return remainArrow;
        }
        set
        {
            remainArrow = Mathf.Max(0, value);
            OnRemainArrowChange.doAction(remainArrow);
        }
    }
    
    public int GetMaxHeart()
    {
        // GetOptionValue returns -1 when no boost carries HeartPlus, so the offset branch runs
        // only for a positive boost value. The cast truncates, so 2.7 adds 2.
        ObscuredFloat offset = GetOptionValue(BoostOption.Option.HeartPlus);
        if (offset > 0)
        {
            switch (gameMode)
            {
                case DCGameMode.Normal:
                    return DCConst.defaultHeart + (int)offset;
                case DCGameMode.Running:
                    return DCConst.defaultRunningHeart + (int)offset;
                default:
                    break;
            }
        }
        switch (gameMode)
        {
            case DCGameMode.Normal:
                return DCConst.defaultHeart;
            case DCGameMode.Running:
                return DCConst.defaultRunningHeart;
            default:
                break;
        }
        // Modes other than Normal and Running fall back to a single heart, with or without a
        // HeartPlus boost.
        return 1;
    }

    public int SelectedArrowType
    {
        get
        {
            return selectedArrowType;
        }
        set
        {
            selectedArrowType = Mathf.Max(0, value);
            OnSelectedArrowTypeChange.doAction(selectedArrowType);
        }
    }

    public int ShotCount
    {
        get
        {
            return shotCount;
        }
        set
        {
            shotCount = Mathf.Max(0, value);
            OnShotCountChange.doAction(shotCount);
        }
    }

    public long Score
    {
        get
        {
            return score;
        }
        set
        {
            // While hearts are zero or below, any attempt to raise the score is dropped; lowering
            // it is still allowed and is floored at zero.
            if (value > score && HeartNum <= 0)
                return;

            score = System.Math.Max(0, value);
            OnScoreChange.doAction(score);
        }
    }

    /// <summary>
    /// Clears the four pass flags so the record and goal notifications in the Distance setter can
    /// fire again.
    /// </summary>
    public void ResetPlayerPassFlag()
    {
        playerPassedLastDistance
            = playerPassedTodayBestDistance
            = playerPassedAlltimeBestDistance
            = playerPassedGoalDistance
            = false;
    }


    /// <summary>
    /// Marking every flag as passed suppresses the last, today-best, all-time-best and goal
    /// notifications until ResetPlayerPassFlag is called.
    /// </summary>
    public void SetPlayerPassFlag()
    {
        playerPassedLastDistance
            = playerPassedTodayBestDistance
            = playerPassedAlltimeBestDistance
            = playerPassedGoalDistance
            = true;
    }

    public float BgRunSpeed
    {
        get
        {
            return bgRunSpeed;
        }
        set
        {
            bgRunSpeed = value;
            OnBgRunSpeedChange.doAction(bgRunSpeed);
        }
    }

    public float Distance
    {
        get
        {
            return distance;
        }
        set
        {
            // Record distances stay zero for any mode other than Normal and Running, which
            // disables the record checks and the score-multiplier check below. The multiplier
            // distance grows with the saved multiplier: a multiplier of 2 gives (2 + 1) * 10 = 30.
            float lastDist = 0, bestTodayDist = 0, bestAlltimeDist = 0, scoreMultiDist = 0;
            switch (gameMode)
            {
                case DCGameMode.Normal:
                    lastDist = DataClass.Instance.userData.lastDistance;
                    bestTodayDist = DataClass.Instance.userData.bestDistanceToday;
                    bestAlltimeDist = DataClass.Instance.userData.bestDistanceEver;
                    scoreMultiDist = (DataClass.Instance.userData.ScoreMultiplier + 1) * 10;
                    break;
                case DCGameMode.Running:
                    lastDist = DataClass.Instance.userData.lastRunningDistance;
                    bestTodayDist = DataClass.Instance.userData.bestRunningDistanceToday;
                    bestAlltimeDist = DataClass.Instance.userData.bestRunningDistanceEver;
                    scoreMultiDist = (DataClass.Instance.userData.ScoreRunningMultiplier + 1) * 10;
                    break;
                default:
                    break;
            }

            // The pack points are read before distance changes and before listeners run, so the
            // checks below use the values in force when this assignment began.
            float pointCoinPack = nextCoinPackPoint;
            float pointHealthPack = nextHealthPackPoint;

            float oldDist = distance;

            distance = value;

            // Distance never exceeds gameGoalDistance, so the goal check below fires as soon as a
            // value at or past the goal is assigned.
            if (distance > gameGoalDistance)
                distance = gameGoalDistance;

            OnDistanceChange.doAction(distance);

            // Record crossings are reported only in a continued game. Each uses its flag to fire
            // once, allows 0.001 of float error, and is skipped when the record is zero or lies at
            // or beyond the goal.
            if (isContinuedGame)
            {
                if (lastDist > 0 && !playerPassedLastDistance && distance >= (lastDist - 0.001f) && lastDist < gameGoalDistance)
                {
                    playerPassedLastDistance = true;
                    GameControl.Instance.PlayerPassLastDistance();
                    OnPlayerPassLastDistance.doAction();
                }
                if (bestTodayDist > 0 && !playerPassedTodayBestDistance && distance >= (bestTodayDist - 0.001f) && bestTodayDist < gameGoalDistance)
                {
                    playerPassedTodayBestDistance = true;
                    GameControl.Instance.PlayerPassTodayBestDistance();
                    OnPlayerPassTodayBestDistance.doAction();
                }
                if (bestAlltimeDist > 0 && !playerPassedAlltimeBestDistance && distance >= (bestAlltimeDist - 0.001f) && bestAlltimeDist < gameGoalDistance)
                {
                    playerPassedAlltimeBestDistance = true;
                    GameControl.Instance.PlayerPassAlltimeBestDistance();
                    OnPlayerPassAlltimeBestDistance.doAction();
                }
            }
            // These three checks keep no flag, so each fires on every assignment while the
            // distance is at or past its point and that point stays positive.
            if (scoreMultiDist > 0 && distance >= scoreMultiDist)
            {
                GameControl.Instance.PlayerPassScoreMultiDistance();
                OnPlayerPassScoreMultiDistance.doAction();
            }
            if (pointCoinPack > 0 && distance >= pointCoinPack)
            {
                GameControl.Instance.PlayerPassCoinPackPoint();
                OnPlayerPassCoinPackDistance.doAction();
            }
            if (pointHealthPack > 0 && distance >= pointHealthPack)
            {
                GameControl.Instance.PlayerPassHealthPackPoint();
                OnPlayerPassHealthPackDistance.doAction();
            }
            if (distance >= gameGoalDistance && !playerPassedGoalDistance)
            {
                playerPassedGoalDistance = true;
                GameControl.Instance.PlayerPassGoalPoint();
                OnPlayerPassGoalDistance.doAction();
            }
            // Each distance achievement advances once, on the assignment that crosses its mark
            // from the previous distance, and only while it is not yet complete. A jump from 90 to
            // 250 advances both the 100 m and 200 m entries.
            if (oldDist < 100 && distance >= 100 && !DCAchievementManager.Instance.GetAchieveEntityByName("arrive100m").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("arrive100m").Increase(1);
            }
            if (oldDist < 200 && distance >= 200 && !DCAchievementManager.Instance.GetAchieveEntityByName("arrive200m").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("arrive200m").Increase(1);
            }
            if (oldDist < 300 && distance >= 300 && !DCAchievementManager.Instance.GetAchieveEntityByName("arrive300m").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("arrive300m").Increase(1);
            }
            if (oldDist < 500 && distance >= 500 && !DCAchievementManager.Instance.GetAchieveEntityByName("arrive500m").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("arrive500m").Increase(1);
            }
            if (oldDist < 1000 && distance >= 1000 && !DCAchievementManager.Instance.GetAchieveEntityByName("arrive1000m").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("arrive1000m").Increase(1);
            }
        }
    }

    public int EarnedGem
    {
        get
        {
            return earnedGem;
        }
        set
        {
            earnedGem = Mathf.Max(0, value);
            OnEarnedGemChange.doAction(earnedGem);
        }
    }

    /// <summary>
    /// Creates the list when it is missing, then empties it and notifies listeners even if it was
    /// already empty.
    /// </summary>
    public void ClearBoost()
    {
        if (boostList == null)
            boostList = new List<BoostStatic>();
        boostList.Clear();
        OnBoostChange.doAction();
    }

    /// <summary>
    /// A boost already in the list, by List.Contains equality, is ignored and raises no change
    /// event.
    /// </summary>
    public void AddBoost(BoostStatic boost)
    {
        if (boostList == null)
            boostList = new List<BoostStatic>();
        if (!boostList.Contains(boost))
        {
            boostList.Add(boost);
            OnBoostChange.doAction();
        }
    }

    /// <summary>
    /// Returns the best opValue among boosts with the requested option, or -1 if there are none.
    /// highValueIsBatter on each boost decides whether a larger or smaller value wins: values 3 and
    /// 5 give 5 when larger is better and 3 otherwise.
    /// </summary>
    public float GetOptionValue(BoostOption.Option optionType)
    {
        if (boostList == null)
            boostList = new List<BoostStatic>();
        float value = -1;
        for (int n = 0; n < boostList.Count; n++)
        {
            if (boostList[n].option.option == optionType)
            {
                if (value == -1 || (boostList[n].option.highValueIsBatter && boostList[n].option.opValue > value) || (!boostList[n].option.highValueIsBatter && boostList[n].option.opValue < value))
                {
                    value = boostList[n].option.opValue;
                }
            }
        }
        return value;
    }
    
    public long GetScoreForLeaderboard(int ranktype)
    {
        // Types 0 and 2 report the score, and types 1 and 3 report distance in hundredths, so
        // 123.456 becomes 12345 after truncation. Any other type reports 0.
        switch (ranktype)
        {
            case 0:
                return Score;
            case 1:
                return (long)(Distance * 100f);
            case 2:
                return Score;
            case 3:
                return (long)(Distance * 100f);
            default:
                break;
        }
        return 0;
    }

    public void EnterGodMode(float godTimedur, float dontMoveDur)
    {
        // A second call while invincible is ignored, so it neither extends the invincibility nor
        // starts a movement lock.
        if (isGodTime)
            return;

        isGodTime = true;
        // EndGodMode is scheduled through DCAnimation after godTimedur, and the flag stays set
        // until that callback runs.
        DCAnimation.AddWaitAnim(godTimedur, EndGodMode, false, true);
        // The movement lock applies only when no Reflect boost has a positive value
        // (GetOptionValue gives -1 without one) and dontMoveDur is positive.
        if (GetOptionValue(BoostOption.Option.Reflect) <= 0 && dontMoveDur > 0)
        {
            dontMove = true;
            DCAnimation.AddWaitAnim(dontMoveDur, EndDontMove, false, true);
        }
    }

    void EndGodMode()
    {
        isGodTime = false;
    }

    void EndDontMove()
    {
        dontMove = false;
    }
}
