using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds the start scene's objects the way the editor's scene would hold them: each object is made
/// inactive, given its components and their inspector values, then switched on (Awake, OnEnable).
/// The example and the tests share it.
/// </summary>
public static class Scene
{
	/// <summary>The folder of the data files (the localization table), beside the program.</summary>
	public static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "data");

	/// <summary>A new inactive object, optionally under a parent and tagged.</summary>
	public static GameObject New(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>An object with one component whose inspector values the setup fills before it wakes.</summary>
	public static T Make<T>(string name, Action<T> setup = null, Transform parent = null, string tag = null) where T : Component
	{
		GameObject go = New(name, parent, tag);
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// A fresh engine and the start scene, with the user's files in dataPath: StartFlag first, then
	/// the managers the scripts use as singletons and the character, background and boost entries.
	/// </summary>
	public static void Start(string dataPath)
	{
		EngineHost.Reset();
		AndroidNativeHost.Reset();
		GameControl.pauseDepth = 0;
		GameControl.adPause = false;
		EngineHost.PersistentDataPath = dataPath;
		EngineHost.ResourcesFolder = DataFolder;

		Make<StartFlag>("StartFlag");
		Make<AppData>("AppData");
		Make<NTPTime>("NTPTime");
		Make<DCAchievementManager>("DCAchievementManager");
		Make<DataClass>("DataClass");
		GameObject control = New("GameControl");
		PlayMakerFSM fsm = control.AddComponent<PlayMakerFSM>();
		control.AddComponent<GameControl>().fsm = fsm;
		control.SetActive(true);
		Make<ArrowSupplyTimer>("ArrowSupplyTimer");

		Make<CharStatic>("char01", c => { c.id = "char01"; c.hireCost = new DCCost(DCCostType.free); });
		Make<CharStatic>("char02", c => { c.id = "char02"; c.hireCost = new DCCost(DCCostType.gem, 300); });
		Make<BackgroundStatic>("bg01", b => { b.id = "bg01"; b.buyCost = new DCCost(DCCostType.free); });
		Make<BackgroundStatic>("bg02", b => { b.id = "bg02"; b.buyCost = new DCCost(DCCostType.gem, 200); });
		Boost("boostHeart", BoostOption.Option.HeartPlus, 1, true, true);
		Boost("boostDamage", BoostOption.Option.ArrowDamage, 2, true, true);
		Boost("boostCoin", BoostOption.Option.StartCoin, 300, true, false);
	}

	public static BoostStatic Boost(string id, BoostOption.Option option, float value, bool normal, bool running)
	{
		return Make<BoostStatic>(id, b => {
			b.id = id;
			b.option = new BoostOption { option = option, opValue = value };
			b.buyCost = new DCCost(DCCostType.gem, 50);
			b.isNormal = normal;
			b.isRunning = running;
		});
	}
}
