/*
 * Defines the data for boosts and a static registry that picks one at random. Each BoostStatic
 * component registers itself by id in Awake and then switches its own GameObject off, so these
 * objects act only as data holders. MakeList must run after registration to build the id-sorted
 * list, normalList and runningList that IndexOf and ChooseRandomBoost read. ChooseRandomBoost
 * draws by selectWeight from the list for the game mode, and draws again while the drawn boost's
 * option does not fit the current stage and records.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class BoostOption
{
    /// <summary>
    /// Unity stores enum fields by their number, so these values must stay fixed for any data
    /// already set in the inspector.
    /// </summary>
    public enum Option
    {
        HeartPlus = 0,
        StartDistance = 1,
        Reflect = 2,
        CoinAtGrave = 3,
        RecoverAtGrave = 4,
        ArrowDamage = 5,
        HealthPackSupplyPerDist = 6,
        CoinSupplyPerDist = 7,
        RestartAtGrave = 8,
        RestartAtTodayBest = 9,
        RestartAtAlltimeBest = 10,
        StartCoin = 11,
    }

    public Option option;
    public float opValue;

    /// <summary>
    /// False only for the two supply-per-distance options, where a lower opValue ranks better;
    /// every other option ranks higher values better.
    /// </summary>
    public bool highValueIsBatter
    {
        get
        {
            switch (option)
            {
                case Option.HealthPackSupplyPerDist:
                case Option.CoinSupplyPerDist:
                    return false;

                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// True for the three grave options; ChooseRandomBoost applies its grave-distance check to the
    /// same three.
    /// </summary>
    public bool isRelateGrave
    {
        get
        {
            switch (option)
            {
                case Option.CoinAtGrave:
                case Option.RecoverAtGrave:
                case Option.RestartAtGrave:
                    return true;

                default:
                    return false;
            }
        }
    }

    public bool isRelateTodayRecord
    {
        get
        {
            switch (option)
            {
                case Option.RestartAtTodayBest:
                    return true;

                default:
                    return false;
            }
        }
    }

    public bool isRelateAlltimeRecord
    {
        get
        {
            switch (option)
            {
                case Option.RestartAtAlltimeBest:
                    return true;

                default:
                    return false;
            }
        }
    }
}

public class BoostStatic : MonoBehaviour
{
	/// <summary>
	/// Shared by every BoostStatic. Awake fills dict, while the three lists stay empty until
	/// MakeList rebuilds them.
	/// </summary>
	public static Dictionary<string, BoostStatic> dict;
    public static List<BoostStatic> list;
    public static List<BoostStatic> normalList;
    public static List<BoostStatic> runningList;

    /// <summary>
    /// Relative chance in ChooseRandomBoost: a boost weighted 100 among weights summing to 400 is
    /// drawn a quarter of the time, before any redraw.
    /// </summary>
    public float selectWeight = 100f;

    // 인스펙터 반영
    public string id;
    public string boostName;
    public string boostDesc;

    public BoostOption option;
    public GameObject uiShowcasePrefab;
    public GameObject uiBadgePrefab;

    public DCCost buyCost;

    /// <summary>
    /// MakeList reads these flags to put a boost in normalList, runningList, both or neither.
    /// </summary>
    public bool isNormal = false;
    public bool isRunning = false;

    // 자동처리
	void Awake()
	{
		if (dict == null)
		{
			dict = new Dictionary<string, BoostStatic>();
		}
        if (list == null)
        {
            list = new List<BoostStatic>();
        }

        if (normalList == null)
        {
            normalList = new List<BoostStatic>();
        }

        if (runningList == null)
        {
            runningList = new List<BoostStatic>();
        }

		// The first registration for an id wins. A later duplicate is ignored unless the stored
		// entry is null or destroyed, since Unity compares destroyed objects equal to null.
		if (!dict.ContainsKey(id))
		{
			dict.Add(id, this);
		}
		else if (dict[id] == null)
		{
			dict[id] = this;
		}
	}

    //Awake -> OnEnable 순서
	void OnEnable()
	{
        // Awake has already registered the object, so it can be hidden at once.
        gameObject.SetActive(false);
	}

    // static으로 관리하다보니 리스트 순서 정리는 동시에 list 객체를 생성 콜해줘야..
    public static void MakeList()
    {
        // Sorted by key with the default string comparer, so IndexOf positions follow id order; a
        // boost with both flags set appears in both filtered lists.
        list =
            dict.OrderBy(kp => kp.Key)
                .Select(kp => kp.Value)
                .ToList();
        normalList =
            dict.OrderBy(pair => pair.Key)
                .Where(pair => pair.Value.isNormal == true)
                .Select(pair => pair.Value)
                .ToList();
        runningList =
            dict.OrderBy(pair => pair.Key)
                .Where(pair => pair.Value.isRunning == true)
                .Select(pair => pair.Value)
                .ToList();
    }

    /// <summary>
    /// Searches list by id one entry at a time; returns -1 when the id is absent or MakeList has
    /// not filled list yet.
    /// </summary>
    public static int IndexOf(string id)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == id)
            {
                return i;
            }
        }
        return -1;
    }


    public static BoostStatic ChooseRandomBoost(DCGameMode gameMode)
    {
        //선정 수치 전체
        float totalWeight = 0f;

        // build total weight volume
        List<BoostStatic> boostList;
        switch (gameMode)
        {
            case DCGameMode.Normal:
                boostList = normalList;
                break;

            case DCGameMode.Running:
                boostList = runningList;
                break;

            default:
			    boostList = new List<BoostStatic>();
                break;
        }

		// The sum is the upper bound of the roll; for example, weights 100, 50 and 50 give 200.
		for (int ii = 0; ii < boostList.Count; ++ii)
        {
            totalWeight += boostList[ii].selectWeight;
        }

        float currentWeight = 0f;
        float localWinNum = 0;
        BoostStatic winBoost = null;

        UserData userData = (DataClass.Instance == null) ? null : DataClass.Instance.userData;
        GameData gameData = (DataClass.Instance == null) ? null : DataClass.Instance.gameData;

        bool isRepeatedStage = (gameData == null) ? false : DataClass.Instance.IsRepeatedStage((int)gameData.currentStageNum, gameData.gameMode);

		do
        {
            currentWeight = 0f;

            // 가중치 기초데이터 튜닝 후 난수 생성
			localWinNum = UnityEngine.Random.Range(0f, totalWeight);

            // 당첨 여부
			for (int ii = 0; ii < boostList.Count; ++ii)
            {
				currentWeight += boostList[ii].selectWeight;
                if (localWinNum <= currentWeight)
                {
                    winBoost = boostList[ii];
                    break;
                }
            }

            // 당첨된 부스트 처리
            switch (winBoost.option.option)
            {
                case BoostOption.Option.RecoverAtGrave:
                case BoostOption.Option.CoinAtGrave:
                case BoostOption.Option.RestartAtGrave:
                    // Grave boosts are rejected and redrawn when the last recorded distance for
                    // the mode is within 0.1 of the start distance or of the goal distance.
                    if (DataClass.Instance.GetLastDistance(gameData.gameMode) <= gameData.startDist + 0.1f ||
                        DataClass.Instance.GetLastDistance(gameData.gameMode) >= (gameData.gameGoalDistance - 0.1f))
                    {
                        winBoost = null;
                    }
                    break;

                case BoostOption.Option.RestartAtAlltimeBest:
                    // Rejected under the same distance test applied to the all-time best, or when
                    // the current stage is not playable or is already cleared.
                    if (DataClass.Instance.GetBestDistanceEver(gameData.gameMode) <= gameData.startDist + 0.1f ||
                        DataClass.Instance.GetBestDistanceEver(gameData.gameMode) >= (gameData.gameGoalDistance - 0.1f) ||
                        DataClass.Instance.IsPlayableStage((int)gameData.currentStageNum, gameData.gameMode) == false ||
                        DataClass.Instance.IsClearedStage((int)gameData.currentStageNum, gameData.gameMode) == true)
                    {
                        winBoost = null;
                    }
                    break;

                case BoostOption.Option.HealthPackSupplyPerDist:
                case BoostOption.Option.CoinSupplyPerDist:
                    // Rejected when the stage distance AppData reports does not exceed this
                    // boost's opValue; for example, opValue 500 on a stage of 500 is redrawn.
                    if (AppData.Instance.GetGameDisatance((int)gameData.currentStageNum, gameData.gameMode) <= winBoost.option.opValue)
                    {
                        winBoost = null;
                    }
                    break;
            }
        } while (winBoost == null);


        return winBoost;
    }
}
