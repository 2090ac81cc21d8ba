/*
 * Handles the game-over buttons. Menu sends EXITGAME to the game state machine. Retry charges the
 * start cost, updates the play counters and achievements, then sends RETRY.
 */
using UnityEngine;

public class GameOverUI : MonoBehaviour
{
	public void ButtonAct_Menu ()
	{
		GameControl.Instance.fsm.SendEvent("EXITGAME");
	}
	
	public void ButtonAct_Retry ()
	{
		var ud = DataClass.Instance.userData;
		// If the arrows don't cover startGameCost, a not-enough dialog opens and no counter
		// changes.
		if (ud.ArrowNum >= AppData.Instance.startGameCost.amount) {
			ud.ConsumeArrow();
			++ ud.record.gamePlayCount;
			++ DataClass.Instance.gameData.gameCount;
			
			// The counter is raised before these checks, so the achievement is increased on each
			// retry once 10 or 100 is reached, until it is marked complete.
			if (ud.record.gamePlayCount >= 10 && (! DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay10times").isComplete))
				DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay10times").Increase();
			if (ud.record.gamePlayCount >= 100 && (! DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay100times").isComplete))
				DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay100times").Increase();
			
			GameControl.Instance.fsm.SendEvent("RETRY");
		} else {
			NotEnoughCredit.PopNotEnoughDlg(AppData.Instance.startGameCost);
		}
	}
}
