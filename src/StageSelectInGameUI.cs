/*
 * Stage picker shown during play. It renders like the base page view but can play the unlock
 * animation once, and starting a stage sends a single "SELECT" event instead of the mode-specific
 * events. The player still pays the start cost, and the play counters and achievements move as in
 * the base class.
 */
using UnityEngine;

public class StageSelectInGameUI : StageSelectUI {
    /// <summary>
    /// Cleared by the first UpdateUI, so only the first render of this instance can request the
    /// unlock animation; page turns render plain slots.
    /// </summary>
    private bool isFirstRendering = true;
    public override void UpdateUI () {
        // True when the current stage number equals the highest cleared stage of the current mode;
        // other modes leave it false.
        bool isClearedLastStage = false;
        switch(DataClass.Instance.gameData.gameMode){
            case DCGameMode.Normal:
            isClearedLastStage = DataClass.Instance.gameData.currentStageNum == DataClass.Instance.userData.clearStageNum;
            break;
            case DCGameMode.Running:
            isClearedLastStage = DataClass.Instance.gameData.currentStageNum == DataClass.Instance.userData.clearRunningStageNum;
            break;
        }
        
        for (int i = 0; i < slotsOdd.Length; i++) {
            if((pageNum+1) % 2 == 0){
                slotsEven[i].UpdateUI(pageNum * slotsOdd.Length + i + 1, (isClearedLastStage && isFirstRendering));
            }else{
                
                slotsOdd[i].UpdateUI(pageNum * slotsOdd.Length + i + 1, (isClearedLastStage && isFirstRendering));
            }
        }
        
        // The link to the next page shows only when the first stage of the following page is
        // playable; for example, with 5 slots on page 0 that is stage 6.
        nextLinkObj[pageNum % 2].SetActive(DataClass.Instance.IsPlayableStage((pageNum+1) * slotsOdd.Length + 1, DataClass.Instance.gameData.gameMode));
        
        prevButtonObj.gameObject.SetActive(pageNum > 0);
        nextButtonObj.gameObject.SetActive(pageNum < maxPage);
        
        isFirstRendering = false;
    }
    public override void SelectSlot(StageSlotUI slot){
        UserData userData = DataClass.Instance.userData;
        if(DataClass.Instance.IsPlayableStage(slot.stageNum, DataClass.Instance.gameData.gameMode)){
            if(userData.ArrowNum >= AppData.Instance.startGameCost.amount){
                userData.ConsumeArrow();
                
                isStart = false;
            
                DataClass.Instance.gameData.currentStageNum = slot.stageNum;
                userData.record.gamePlayCount++;
                DataClass.Instance.gameData.gameCount ++;
                
                // From the tenth play on, each play adds one to the entry until it reports
                // complete.
                if(userData.record.gamePlayCount >= 10 && !DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay10times").isComplete)
                    DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay10times").Increase(1);
                if(userData.record.gamePlayCount >= 100 && !DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay100times").isComplete)
                    DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay100times").Increase(1);
                
                GameControl.Instance.fsm.SendEvent("SELECT");
                
            }else{
                NotEnoughCredit.PopNotEnoughDlg(AppData.Instance.startGameCost);
            }
        }
    }
    private void BackEvent(){
        GameControl.Instance.fsm.SendEvent("EXITGAME");
    }
}
