using UnityEngine;

public class RankListUI : MonoBehaviour {
	// Per leaderboard type: how many times its ranking list was loaded since the day changed.
	public static int[] loadCount = new int[5];
}
