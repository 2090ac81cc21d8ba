/*
 * PlayMaker action that restarts the transition object and waits transtionTime. It then clears the
 * active objects except those in quitExceptObj, quitting or disabling them, or with dontClear
 * quits only the transition object, and finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GameObject")]
	public class PMTransition : FsmStateAction 
	{
		public string transitionObj;
		public float transtionTime;
		public string[] quitExceptObj;
		public bool dontClear;		
		public bool forcedDisable;
		public bool realTime;
		private float startTime;
		private float timer;
		
		public override void Reset ()
		{
			transitionObj = "transition";
			transtionTime = 0.15f;
			quitExceptObj = new string[0];
		}
		
		public override void OnEnter ()
		{
			// Quitting before starting restarts the transition even if it is already shown.
			GameObjectProvider.Instance.QuitObject(transitionObj);
			GameObjectProvider.Instance.StartupObject (transitionObj, null);
			startTime = FsmTime.RealtimeSinceStartup;
			timer = 0f;
		}
		public override void OnUpdate ()
		{
			if(realTime)
			{
				// Measured from OnEnter on FsmTime's real-time clock; the else branch sums
				// Time.deltaTime instead.
				timer = FsmTime.RealtimeSinceStartup - startTime;
			}
			else
			{
				timer += Time.deltaTime;
			}
			
			if(timer >= transtionTime)
			{
				if(!dontClear)
				{
					if(!forcedDisable)
						GameObjectProvider.Instance.QuitAllActivedObject (quitExceptObj);
					else
						GameObjectProvider.Instance.DisableAllActivedObject(quitExceptObj);
				}
				else
				{
					GameObjectProvider.Instance.QuitObject(transitionObj);
				}
					
				Finish ();
			}
		}
	}
}
