/*
 * Start button that charges startGameCost once and sends "STARTGAME"; isStarted blocks repeat
 * presses until the object is enabled again, and a short balance opens the not-enough dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGameUI : MonoBehaviour {
	private bool isStarted;
	
	void OnEnable(){
		isStarted = false;
        StopAllCoroutines();
	}
	
	public void ButtonAct_StartGame(){
		if(isStarted)return;
        UserData userData = DataClass.Instance.userData;
        if(userData.ArrowNum >= AppData.Instance.startGameCost.amount){
            userData.ConsumeArrow();
		
            isStarted = true;
		
            GameControl.Instance.fsm.SendEvent("STARTGAME");
        }else{
            NotEnoughCredit.PopNotEnoughDlg(AppData.Instance.startGameCost);
        }
	}
	
}
