/*
 * Caches neighbouring leaderboard rows per rank type number. leaderboardScore and leaderboardRank
 * keep the player's own score and rank for each type. Rows are added one at a time and then sorted
 * by rank, and lookups answer which cached row sits just above a given score. Each method other
 * than DebugLog creates a null dictionary before use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class RankCache {

	public Dictionary<int, List<RankData>> rankCache;
	public Dictionary<int, long> leaderboardScore;
	public Dictionary<int, long> leaderboardRank;

	/// <summary>
	/// Returns the row with the largest rank number among rows scoring at least currentScore, which
	/// is the lowest row that still reaches it. Example: rows (3, 500), (4, 400), (5, 300) with
	/// currentScore 350 return rank 4. If no row reaches the score but a lower-scoring row has rank
	/// 1 or 2, an empty rank-0 row is returned. Otherwise it returns null. Unlike the other
	/// methods, a missing type returns null without adding a list.
	/// </summary>
	public RankData GetUpperRankData(int rankTypeNum, long currentScore)
	{
		if (rankCache == null)
		{
			rankCache = new Dictionary<int, List<RankData>>();
		}
		if (!rankCache.ContainsKey(rankTypeNum))
		{
			return null;
		}

		List<RankData> list = rankCache[rankTypeNum];
		int upperRank = -1;
		int upperIndex = -1;
		int lowerRank = -1;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].score >= currentScore && (upperRank == -1 || list[i].rank > upperRank))
			{
				upperRank = list[i].rank;
				upperIndex = i;
			}
			if (list[i].score < currentScore && (lowerRank == -1 || list[i].rank < lowerRank))
			{
				lowerRank = list[i].rank;
			}
		}

		if (upperIndex > -1)
		{
			return list[upperIndex];
		}
		if (lowerRank > -1 && lowerRank <= 2)
		{
			return new RankData(0, 0, string.Empty);
		}
		return null;
	}

	public void ClearRankData(int rankTypeNum)
	{
		if (rankCache == null)
		{
			rankCache = new Dictionary<int, List<RankData>>();
		}
		if (!rankCache.ContainsKey(rankTypeNum))
		{
			rankCache.Add(rankTypeNum, new List<RankData>());
		}
		rankCache[rankTypeNum].Clear();
	}

	public void ClearAllRankData()
	{
		if (rankCache == null)
		{
			rankCache = new Dictionary<int, List<RankData>>();
		}
		// Covers type numbers 0 to 3 and adds an empty list for any that is missing.
		for (int type = 0; type < 4; ++type)
		{
			if (!rankCache.ContainsKey(type))
			{
				rankCache.Add(type, new List<RankData>());
			}
			rankCache[type].Clear();
		}
	}

	/// <summary>
	/// Empties the score map but keeps the rank entries, resetting only those equal to 1 to 0.
	/// Those keys are collected first because a dictionary cannot be written while it is being
	/// enumerated.
	/// </summary>
	public void ClearAllLeaderboardData()
	{
		if (leaderboardScore == null)
		{
			leaderboardScore = new Dictionary<int, long>();
		}
		leaderboardScore.Clear();

		if (leaderboardRank == null)
		{
			leaderboardRank = new Dictionary<int, long>();
		}
		List<int> firstRankKeys = new List<int>();
		foreach (KeyValuePair<int, long> pair in leaderboardRank)
		{
			if (pair.Value == 1)
			{
				firstRankKeys.Add(pair.Key);
			}
		}
		for (int i = 0; i < firstRankKeys.Count; ++i)
		{
			leaderboardRank[firstRankKeys[i]] = 0;
		}
	}

	public void AddRankData(int rankTypeNum, int _rank, long _score, string _playerName)
	{
		if (rankCache == null)
		{
			rankCache = new Dictionary<int, List<RankData>>();
		}
		if (!rankCache.ContainsKey(rankTypeNum))
		{
			rankCache.Add(rankTypeNum, new List<RankData>());
		}
		rankCache[rankTypeNum].Add(new RankData(_rank, _score, _playerName));
	}

	public void SortRankData(int rankTypeNum)
	{
		if (rankCache == null)
		{
			rankCache = new Dictionary<int, List<RankData>>();
		}
		if (!rankCache.ContainsKey(rankTypeNum))
		{
			rankCache.Add(rankTypeNum, new List<RankData>());
		}
		if (rankCache[rankTypeNum].Count == 0)
		{
			return;
		}
		// OrderBy is stable, so rows with equal rank keep their insertion order.
		rankCache[rankTypeNum] = rankCache[rankTypeNum].OrderBy(entity => entity.rank).ToList();
	}

	/// <summary>
	/// Returns the distinct-score row found offset positions from the first row that scores at
	/// least score, or null when that position is out of range.
	/// </summary>
	public RankData GetRankDataByScore(int rankTypeNum, long score, int offset)
	{
		if (rankCache == null)
		{
			rankCache = new Dictionary<int, List<RankData>>();
		}
		if (!rankCache.ContainsKey(rankTypeNum))
		{
			rankCache.Add(rankTypeNum, new List<RankData>());
		}
		if (rankCache[rankTypeNum].Count == 0)
		{
			return null;
		}

		List<RankData> list = rankCache[rankTypeNum];
		List<RankData> distinctScores = new List<RankData>();
		// Walking backwards over rank-sorted rows gives ascending scores, and only equal
		// neighbours are merged. Example: scores 900, 700, 700, 500 give 500, 700, 900.
		for (int i = list.Count - 1; i >= 0; --i)
		{
			if (distinctScores.Count == 0 || distinctScores[distinctScores.Count - 1].score != list[i].score)
			{
				distinctScores.Add(list[i]);
			}
		}

		// index starts past the end, so when score is above every row only negative offsets stay
		// in range. Example: with 500, 700, 900 and score 600, index is 1. Offset 1 returns 900,
		// offset -1 returns 500, and offset 2 returns null.
		int index = distinctScores.Count;
		for (int i = 0; i < distinctScores.Count; ++i)
		{
			if (distinctScores[i].score >= score)
			{
				index = i;
				break;
			}
		}

		if (index + offset < 0 || index + offset > distinctScores.Count - 1)
		{
			return null;
		}
		return distinctScores[index + offset];
	}

	public void DebugLog()
	{
		Debug.Log("------------------rankCache");
		if (rankCache == null)
		{
			Debug.Log("null");
		}
		else
		{
			foreach (KeyValuePair<int, List<RankData>> pair in rankCache)
			{
				Debug.Log("key : " + pair.Key + " ---------------------------------");
				if (pair.Value == null)
				{
					Debug.Log("null");
				}
				else
				{
					for (int i = 0; i < pair.Value.Count; ++i)
					{
						Debug.Log(string.Format("[{0}] {1}", i, pair.Value[i] == null ? "null" : pair.Value[i].DebugLog()));
					}
				}
			}
		}

		Debug.Log("-------------------------------------------leaderboardScore");
		if (leaderboardScore == null)
		{
			Debug.Log("null");
		}
		else
		{
			foreach (KeyValuePair<int, long> pair in leaderboardScore)
			{
				Debug.Log("key : " + pair.Key + " / " + pair.Value);
			}
		}

		Debug.Log("-------------------------------------------leaderboardRank");
		if (leaderboardRank == null)
		{
			Debug.Log("null");
		}
		else
		{
			foreach (KeyValuePair<int, long> pair in leaderboardRank)
			{
				Debug.Log("key : " + pair.Key + " / " + pair.Value);
			}
		}
	}

	/// <summary>
	/// One leaderboard row, and DebugLog formats it like "#3 500p (name)".
	/// </summary>
	[System.Serializable]
	public class RankData {
		public int rank;
		public long score;
		public string playerName;

		public RankData(int _rank, long _score, string _playerName)
		{
			rank = _rank;
			score = _score;
			playerName = _playerName;
		}

		public void SetData(int _rank, int _score, string _playerName)
		{
			rank = _rank;
			score = _score;
			playerName = _playerName;
		}

		public string DebugLog()
		{
			return string.Format("#{0} {1}p ({2})", rank, score, playerName);
		}
	}
}
