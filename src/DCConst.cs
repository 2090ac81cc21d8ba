/*
 * Holds fixed game-wide values and maps a leaderboard type index from 0 to 3 to its ID, score
 * format, localized name and score multiplier. All four lookups share that index: types 0 and 2
 * are whole-number scores, while 1 and 3 are distances shown with two decimals and a metre suffix.
 */
using UnityEngine;
using System;

public class DCConst
{
    public const string resourceFileDataPath = "data/";
    public const string encryptKey1 = "ENC_KEY1";
    public const string encryptKey2 = "ENC_KEY2";

    public const string fileExtString = ".bytes";

    public const int resourceLifeCount = 2;
    public const int dataVer = 0;

    public const int maxAttendance = 7;
    public const float ratePopTime = 300;

    public const float soundDisableTime = 0.5f;

    public const float loadingTime = 0.5f;

    public const float defaultAdBoostTime = 300;
    public const float defaultAutosaveTime = 300;

    public const int maxArrowNum = 5;

    public const int arrowSupplyTime = 10;

    public const int defaultHeart = 3;
    public const int defaultRunningHeart = 1;

    public const float autoSleepTime = 300;

    public const float boostDiscoverRatio = 0.3f;

    public const int giftGem = 20;

    public const int maxRemainArrow = 3;

	public const String androidShopURL = "market://details?id=kr.co.lanvomex.pixelArchery";
	public const String androidShopURL_LITE = "market://details?id=kr.co.lanvomex.pixelArchery";

	public static string GetLeaderID(int type)
	{
		switch (type)
		{
		case 0:
			return "LEADERBOARD_ID_0";
		case 1:
			return "LEADERBOARD_ID_1";
		case 2:
			return "LEADERBOARD_ID_2";
		case 3:
			return "LEADERBOARD_ID_3";
		default:
			return null;
		}
	}

	/// <summary>
	/// The result is a composite format for string.Format, so type 1 with value 12.345 gives 12.35
	/// followed by a smaller m suffix. Unknown types return null, so check the result before
	/// formatting.
	/// </summary>
	public static string GetScoreFormat(int type)
	{
		switch (type)
		{
		case 0:
			return "{0:0}";
		case 1:
			return "{0:0.00}<size=22>m</size>";
		case 2:
			return "{0:0}";
		case 3:
			return "{0:0.00}<size=22>m</size>";
		default:
			return null;
		}
	}

	public static string GetLeaderboardName(int type)
	{
		switch (type)
		{
		case 0:
			return Localization.Get("scoreRanking");
		case 1:
			return Localization.Get("distanceRanking");
		case 2:
			return Localization.Get("scoreRunningRanking");
		case 3:
			return Localization.Get("distanceRunningRanking");
		default:
			return null;
		}
	}

	/// <summary>
	/// Types 1 and 3 scale by 0.01, so a stored value of 1234 becomes 12.34. Unlike the other
	/// lookups, unknown types fall back to 1 rather than null.
	/// </summary>
	public static float GetScoreMultiplierFromLeaderboard(int type)
	{
		switch (type)
		{
		case 0:
			return 1f;
		case 1:
			return 0.01f;
		case 2:
			return 1f;
		case 3:
			return 0.01f;
		default:
			return 1f;
		}
	}

}
