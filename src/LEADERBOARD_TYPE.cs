/// <summary>
/// The two leaderboard kinds, time and distance, fixed at 0 and 1.
/// </summary>
public enum LEADERBOARD_TYPE {
	TIME = 0,
	DISTANCE = 1
}
