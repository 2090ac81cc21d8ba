/*
 * PlayMaker action that compares integer1 with the user flag named flagName, sends equal, lessThan
 * or greaterThan, and finishes as soon as it is entered.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip("Sends Events based on the comparison of 2 Integers.")]
	public class PMUserFlagTest : FsmStateAction
	{
		[RequiredField]
		public string flagName;
		[RequiredField]
		public FsmInt integer1;
		[Tooltip("Event sent if Int 1 is less than userFlag")]
		public FsmEvent lessThan;
		[Tooltip("Event sent if Int 1 equals userFlag")]
		public FsmEvent equal;
		[Tooltip("Event sent if Int 1 is greater than userFlag")]
		public FsmEvent greaterThan;
			
		public override void Reset()
		{
			flagName = string.Empty;
			integer1 = 1;
			equal = null;
			lessThan = null;
			greaterThan = null;
		}
			
		public override void OnEnter()
		{
			DoIntCompare();	
			Finish();
		}
	
		private void DoIntCompare()
		{
			// Each branch reads the flag again. For example, integer1 3 against a flag of 5 sends
			// lessThan.
			if(integer1.Value == DataClass.Instance.userData.GetFlag(flagName))
			{
				Fsm.Event(equal);
			}
			else if(integer1.Value < DataClass.Instance.userData.GetFlag(flagName))
			{
				Fsm.Event(lessThan);
			}
			else if(integer1.Value > DataClass.Instance.userData.GetFlag(flagName))
			{
				Fsm.Event(greaterThan);
			}
		}
	
		public override string ErrorCheck()
		{
			// If all three events are unset the action would do nothing, so the editor gets an
			// error string; an empty string means no error.
			if (FsmEvent.IsNullOrEmpty(equal) && 
				FsmEvent.IsNullOrEmpty(lessThan) && 
				FsmEvent.IsNullOrEmpty(greaterThan))
			{
				return "Action sends no events!";
			}
			
			return "";
		}
	}
}
