/*
 * Runs the arrow refill timer as a singleton. It stores the last and next supply times in user
 * data as OLE Automation dates (fractional days), so progress comes from the wall clock and
 * carries across sessions. In the Updated state it polls progress every updateInterval real
 * seconds and raises OnTimerUpdate. Once progress reaches 1 it switches to TimeComplete, and
 * Update then raises OnTimerComplete and calls GetArrow. It does this on every frame while the
 * state stays TimeComplete, since nothing in Update moves it on.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class ArrowSupplyTimer : MonoBehaviour {
	public static ArrowSupplyTimer Instance;
	public float updateInterval;
	private float updateTime = 0;

	[HideInNormalInspector]
	public TimerState state = TimerState.Idle;
	
	public DCAction OnTimerStart;
	public DCAction<float> OnTimerUpdate;
	public DCAction OnTimerComplete;
	public DCAction OnTimerExit;
	
	void Awake() {
		if(Instance != null){
			Destroy(this.gameObject);
		}else {
			Instance = this;
		}
	}
	void OnEnable() {
		if(DataClass.Instance == null){
			return;
		}

		InitTimer();
	}
	public void StartTimer(int addMinute) {

		UserData userData = DataClass.Instance.userData;
		userData.lastArrowSupplyTime = DateTime.Now.ToOADate();
		// addMinute sets the length of the refill. For example, 10 makes progress reach 1 ten
		// minutes after this call.
		userData.nextArrowSupplyTime = DateTime.Now.AddMinutes(addMinute).ToOADate();
		state = TimerState.Updated;
		updateTime = 0;
		OnTimerStart.doAction();
	}
	
	public void RestartTimer() {

		state = TimerState.Updated;
		OnTimerStart.doAction();
	}
	public void ExitTimer() {
	
		OnTimerExit.doAction();
		state = TimerState.Updated;
	}
	public void TimeSkipTimer() {
		UserData userData = DataClass.Instance.userData;
		// Moving the next supply time to now makes progress 1. Resetting updateTime lets the next
		// Update poll at once and switch to TimeComplete.
		userData.nextArrowSupplyTime = DateTime.Now.ToOADate();
		updateTime = 0;
	}
	public TimeSpan GetLeftTime() {
		UserData userData = DataClass.Instance.userData;
		// The extra second makes the shown remaining time round up, e.g. 0.5 seconds left comes
		// back as 1.5.
		return DateTime.FromOADate(userData.nextArrowSupplyTime).AddSeconds(1) - DateTime.Now;
	}
	public float GetTimerProgress() {
		UserData userData = DataClass.Instance.userData;
		// The position of now between the last and next supply time: with a 10-minute span and 5
		// minutes gone, progress is 0.5.
		return DCUtility.InverseLerpDouble(userData.lastArrowSupplyTime, userData.nextArrowSupplyTime, DateTime.Now.ToOADate(), true, true);
	}
	private void InitTimer() {
		if(GetTimerProgress() >= 1.0f) {
			state = TimerState.TimeComplete;
		}else {
			state = TimerState.Updated;
			updateTime = 0;
		}
	}
	void Update () {
		// Nothing in this file sets Complete, so leaving it depends on other code changing state.
		if(state == TimerState.Complete) {
			return;
		}
		if(state == TimerState.TimeComplete) {
			OnTimerComplete.doAction();
			DataClass.Instance.userData.GetArrow();
			return;
		}
	
		// realtimeSinceStartup is unaffected by Time.timeScale, so polling continues while the
		// game is paused that way.
		if(Time.realtimeSinceStartup > updateTime) {
			updateTime = Time.realtimeSinceStartup + updateInterval;
			OnTimerUpdate.doAction(GetTimerProgress());
			if(GetTimerProgress() >= 1.0f) {
				state = TimerState.TimeComplete;
			}
		}
	}

}
