/*
 * Pause button that asks GameControl to open its in-game exit dialogue.
 */
using UnityEngine;

public class PauseMenuUI : MonoBehaviour
{
	public void ButtonAct_PauseInGame ()
	{
		GameControl.Instance.PopAppExitDialogueInGame();
	}
}
