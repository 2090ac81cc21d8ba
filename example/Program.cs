using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the start scene, does what the state machine's start state does and prints
/// the user's data.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "archery-example");
		Scene.Start(dataPath);
		DataClass data = DataClass.Instance;
		data.DataInit();
		data.CheckDayPass();
		EngineHost.RunFrames(10);

		UserData user = data.userData;
		Console.WriteLine("character " + user.SelectedChar + ", background " + user.SelectedBg);
		Console.WriteLine("arrows " + user.ArrowNum + ", gems " + user.GemNum);
		data.SaveUserData();
		Console.WriteLine("saved " + Path.Combine(Application.persistentDataPath, "userData" + DCConst.fileExtString));
		return 0;
	}
}
