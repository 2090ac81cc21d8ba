using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the start scene, does what the state machine's states do, and plays one short
/// Normal round through the scripts' own entry points, the host's touches shooting at the spawned
/// targets, until an attacker takes the last heart or the frames run out.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// A new player each run, unless a folder with saved data is given.
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "archery-example");
		if (args.Length == 0 && Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		Round round = Play(dataPath, 3600);
		Console.WriteLine("arrows      " + round.ArrowsBefore + " before, " + round.ArrowsAfter + " after");
		Console.WriteLine("shots       " + round.Shots);
		Console.WriteLine("score       " + round.Score);
		Console.WriteLine("distance    " + round.Distance);
		Console.WriteLine("coins       " + round.Coins);
		Console.WriteLine("hearts      " + round.Hearts);
		Console.WriteLine("gems earned " + round.EarnedGems + " (now " + round.Gems + ")");
		Console.WriteLine("fsm events  " + string.Join(", ", round.Events));
		Console.WriteLine("saved       " + round.SavedFile);
		return 0;
	}

	public class Round
	{
		public int ArrowsBefore, ArrowsAfter, Shots, Coins, Hearts, EarnedGems, Gems;
		public long Score;
		public float Distance;
		public string[] Events;
		public string SavedFile;
	}

	/// <summary>One Normal round of at most maxFrames frames, from the start scene to the saved file.</summary>
	public static Round Play(string dataPath, int maxFrames)
	{
		Scene.Start(dataPath);
		DataClass data = DataClass.Instance;
		GameControl control = GameControl.Instance;
		data.DataInit();
		data.CheckDayPass();
		EngineHost.RunFrames(30);
		UserData user = data.userData;
		GameData game = data.gameData;
		Round round = new Round { ArrowsBefore = user.ArrowNum };

		// The title's start button, then a stage pick on the stage map.
		Scene.Make<StartGameUI>("title").ButtonAct_StartGame();
		game.gameMode = DCGameMode.Normal;
		StageSelectUI stageMap = Scene.Panel<StageSelectUI>("stageSelect", "UIBackable");
		StageSlotUI slot = Scene.Make<StageSlotUI>("slot", s => s.activator = stageMap.gameObject, stageMap.transform);
		slot.stageNum = data.GetNextStage(game.gameMode);
		stageMap.SelectSlot(slot);

		// The game states: stage, start, boosts, the walk-in and the spawners.
		data.GameStageSelect();
		Scene.Game();
		data.GameStart();
		data.GameStartBoostAdjust();
		control.MoveBackgroundAtStartPoint();
		control.PlayerEnterGame();
		control.TargetGenStart();

		// The host aims at the farthest target, so the nearer ones come close and attack.
		int frames = 0;
		while (frames < maxFrames && game.HeartNum > 0) {
			GameObject target = GameObject.FindGameObjectsWithTag("Target").OrderByDescending(t => t.transform.position.x).FirstOrDefault();
			if (CharPlayerable.IsInited() && game.RemainArrow > 0 && target != null && target.GetComponent<Renderer>().isVisible) {
				Transform archer = CharPlayerable.Instance.currentControl.transform;
				Scene.Shoot(archer.position + archer.GetComponent<CharControl>().shotOffset, target.transform.position);
				frames += 3;
			}
			EngineHost.RunFrames(10);
			frames += 10;
		}

		data.GameEnd();
		data.SaveUserData();
		EngineHost.RunFrames(5);
		round.ArrowsAfter = user.ArrowNum;
		round.Shots = game.ShotCount;
		round.Score = game.Score;
		round.Distance = game.Distance;
		round.Coins = game.CoinNum;
		round.Hearts = game.HeartNum;
		round.EarnedGems = game.EarnedGem;
		round.Gems = user.GemNum;
		round.Events = control.fsm.sentEvents.ToArray();
		round.SavedFile = Path.Combine(Application.persistentDataPath, "userData" + DCConst.fileExtString);
		return round;
	}
}
