/*
 * Shows the time left until the next arrow, or MAX, on a Text. On enable it syncs with the timer's
 * current state, then follows its start, update, complete and exit events until disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowSupplyTimerGauge : MonoBehaviour {
	
	public Text leftTimeText;
	public Image leftTimeGauge;
	public GameObject completeButton = null;
	
	public GameObject gaugeAnchor;
	
	void OnEnable() {
		if(ArrowSupplyTimer.Instance == null){
			return;
		}
		// Idle goes through TimerExit, which moves the timer to Updated. Updated and TimeComplete
		// just refresh the text.
		switch(ArrowSupplyTimer.Instance.state) {
		case TimerState.Idle:
			TimerExit();
			break;
		case TimerState.Updated:
		case TimerState.TimeComplete:
			TimerStart();
			break;
		case TimerState.Complete:
			TimerComplete();
			break;
		}
		DCAnimation.Stop(this.gameObject);

		ArrowSupplyTimer.Instance.OnTimerStart.OnAction += TimerStart;
		ArrowSupplyTimer.Instance.OnTimerUpdate.OnAction += TimerUpdate;
		ArrowSupplyTimer.Instance.OnTimerExit.OnAction += TimerExit;
		ArrowSupplyTimer.Instance.OnTimerComplete.OnAction += TimerComplete;
		
	}
	void OnDisable() {
		if(ArrowSupplyTimer.Instance == null){
			return;
		}
		ArrowSupplyTimer.Instance.OnTimerStart.OnAction -= TimerStart;
		ArrowSupplyTimer.Instance.OnTimerUpdate.OnAction -= TimerUpdate;
		ArrowSupplyTimer.Instance.OnTimerExit.OnAction -= TimerExit;
		ArrowSupplyTimer.Instance.OnTimerComplete.OnAction -= TimerComplete;
	}
	private string FreeTimeString() {
		System.TimeSpan leftTime = ArrowSupplyTimer.Instance.GetLeftTime();
		// With full arrows the text reads MAX whatever the timer says. Otherwise MAX also appears
		// once no time is left.
		if(DataClass.Instance.userData.ArrowNum >= DCConst.maxArrowNum){
			return "MAX";
		}
		if(leftTime.TotalSeconds > 0) {
			return DCUtility.GetTimeString(leftTime);
		}else {
			return "MAX";
		}
	}
	private void TimerStart() {
		leftTimeText.text = FreeTimeString();
	}
	private void TimerUpdate(float progress) {
		leftTimeText.text = FreeTimeString();
	}
	private void TimerComplete() {
		leftTimeText.text = FreeTimeString();
	}
	private void TimerExit() {
		// Changes only the timer's state, not the text.
		ArrowSupplyTimer.Instance.state = TimerState.Updated;
	}
}
