/// <summary>
/// Supply timer states; GetArrow sets Complete at the cap, and ConsumeCost then restarts the timer.
/// </summary>
public enum TimerState {
	Idle,
	Updated,
	TimeComplete,
	Complete
}
