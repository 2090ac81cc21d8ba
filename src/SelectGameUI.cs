using UnityEngine;

public class SelectGameUI : MonoBehaviour {
		
		bool isStarted;
		
		void OnEnable(){
			isStarted = false;
#if UNITY_3_4
			StopAllCoroutines();
#else
			StopAllCoroutines();
#endif
		}
		
		public void ButtonAct_StartGame(string gameName){

                if (isStarted){
                    return;
                } 

                UserData user = DataClass.Instance.userData;
                if (user.ArrowNum >= (int)AppData.Instance.startGameCost.amount)
                {
                    isStarted = true;


                    //set game mode
                    switch(gameName){
                    case "GAME_NORMAL":
                        DataClass.Instance.gameData.gameMode = DCGameMode.Normal;
                        break;
                    case "GAME_RUNNING":
                        DataClass.Instance.gameData.gameMode = DCGameMode.Running;
                        break;
                    }
                    GameControl.Instance.fsm.SendEvent("SELECT");
                }
                else
                {
                    NotEnoughCredit.PopNotEnoughDlg(AppData.Instance.startGameCost);
                }

                
		}
}
