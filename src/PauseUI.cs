/*
 * While this UI is enabled, the game is paused and GameControl's exitMenuIsPop flag stays true,
 * optionally set again every frame. Disabling clears the flag and resumes the game.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {

	public bool setExitFlagEveryUpdate;
	
	void OnEnable () 
	{
		if (GameControl.Instance != null)
		{
			GameControl.Instance.exitMenuIsPop = true;
			GameControl.PauseGame();
		}
	}
	
	void Update()
	{
		if (GameControl.Instance != null && setExitFlagEveryUpdate)
		{
			GameControl.Instance.exitMenuIsPop = true;
		}
	}
	
	void OnDisable () {
		if (GameControl.Instance != null)
		{
			GameControl.Instance.exitMenuIsPop = false;
			GameControl.ResumeGame();
		}
	}
}
