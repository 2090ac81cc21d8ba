/*
 * Button action that sends its configured eventName to the main game state machine.
 */
using UnityEngine;

public class ButtonToMainEvent : DCButtonToAction {

	public string eventName;

	public override void ButtonAct () {

		GameControl.Instance.fsm.SendEvent(eventName);
	}
}
