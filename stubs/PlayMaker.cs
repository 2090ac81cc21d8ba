// Stand-in for PlayMaker (the visual state machine plug-in). Not the real library: the state graph
// is scene data and is not here; events sent to a machine are only recorded, in order, for the host
// to act on.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour {
	/// <summary>Every event sent to this machine, oldest first (read by the host and tests).</summary>
	public List<string> sentEvents = new List<string>();

	public void SendEvent(string eventName) { sentEvents.Add(eventName); }
}

namespace HutongGames.PlayMaker {
	public enum ActionCategory { Logic }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute {
		public readonly string category;
		public ActionCategoryAttribute(string category) { this.category = category; }
		public ActionCategoryAttribute(ActionCategory category) { this.category = category.ToString(); }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute {
		public readonly string text;
		public TooltipAttribute(string text) { this.text = text; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute { }

	public class FsmEvent {
		public readonly string Name;
		public FsmEvent(string name) { Name = name; }
		public static bool IsNullOrEmpty(FsmEvent e) { return e == null || string.IsNullOrEmpty(e.Name); }
	}

	public class FsmInt {
		public int Value;
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	public static class FsmTime {
		public static float RealtimeSinceStartup { get { return Time.realtimeSinceStartup; } }
	}

	/// <summary>The machine an action runs in; Event records the names of the events it is sent (null ones are ignored).</summary>
	public class Fsm {
		public readonly List<string> sentEvents = new List<string>();
		public void Event(FsmEvent fsmEvent) { if (!FsmEvent.IsNullOrEmpty(fsmEvent)) sentEvents.Add(fsmEvent.Name); }
	}

	/// <summary>The host plays the state: Reset, OnEnter, then OnUpdate each frame until Finished.</summary>
	public abstract class FsmStateAction {
		Fsm fsm;
		public Fsm Fsm { get { return fsm ?? (fsm = new Fsm()); } set { fsm = value; } }
		public bool Finished { get; private set; }
		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual string ErrorCheck() { return ""; }
		public void Finish() { Finished = true; }
	}
}
