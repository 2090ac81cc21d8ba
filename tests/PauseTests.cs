/*
 * Checks the back key, the exit dialogs, nested pauses, app focus and the PlayMaker transition
 * action on a fresh start scene. Start builds the scene in the fixture's temp folder or a given
 * subfolder, runs DataInit, keeps the state machine's event list, and runs 31 frames before a test
 * acts. Back presses Escape for one frame. Panels are opened by name through GameObjectProvider.
 * Tests read the time scale, the sent events, whether the user data file was written and the
 * engine host's quit flag. Dispose resets the engine host before it removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class PauseTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
	List<string> events;

	public void Dispose()
	{
		// The host is reset because these tests change its quit flag and loaded level name.
		EngineHost.Reset();
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	void Start(string path = null)
	{
		Scene.Start(path ?? dir);
		DataClass.Instance.DataInit();
		// This is the live list, not a copy, so events sent later in the test show up in it.
		events = GameControl.Instance.fsm.sentEvents;
		EngineHost.RunFrames(31);
	}

	static void Back()
	{
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrame();
	}

	// The exit dialogs open now (instances of "pause" / "pauseInGame").
	static string[] ExitDialogs()
	{
		return UnityEngine.Object.FindObjectsOfType<DlgButtonUI>().Select(d => d.name).ToArray();
	}

	static bool Saved(string dir)
	{
		// Saving shows up only as the user data file in the folder, named userData plus the
		// constant extension.
		return File.Exists(Path.Combine(dir, "userData" + DCConst.fileExtString));
	}

	static GameObject Open(string name)
	{
		return GameObjectProvider.Instance.StartupObject(name);
	}

	[Fact]
	public void PauseBackKeyActsOnTheTopmostActiveUIByItsTag()
	{
		Start();
		// With nothing else open, the first Back pops the exit dialog and the second closes it
		// without quitting.
		Back();
		Assert.Equal(new[] { "pause(Clone)" }, ExitDialogs());
		Back();
		EngineHost.RunFrame();
		Assert.Empty(ExitDialogs());
		Assert.False(GameControl.Instance.exitMenuIsPop || EngineHost.QuitCalled);

		// Panels are registered with their tags, then title, menu and creditBuy are opened, with a
		// Yes/No dialog on top.
		Scene.Panel<RectTransform>("title", "UIBase");
		Scene.Panel<RectTransform>("menu", "UIBackable");
		Scene.Dialogs.Shop();
		Scene.Dialogs.ArrowSupply();
		Open("title");
		Open("menu");
		Open("creditBuy");
		List<int> got = new List<int>();
		PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>().Init("", null, "", "Yes", "No", got.Add);
		// Back acts only on the topmost UI: the dialog gets answer 1 and closes, and time stays at
		// 0 while creditBuy is open.
		Back();
		Assert.Equal(new[] { 1 }, got);
		EngineHost.RunFrame();
		Assert.Null(UnityEngine.Object.FindObjectOfType<Dialogue>());
		Assert.Equal(0f, Time.timeScale);
		// Closing creditBuy brings time back to 1 and saves the user data. The next Back, on the
		// UIBackable menu, sends BACK.
		Back();
		Assert.False(GameObject.Find("creditBuy") != null);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Saved(dir));
		Back();
		Assert.Equal(new[] { "BACK" }, events);
		GameObjectProvider.Instance.QuitObject("menu");
		// With no backable UI left, Back opens the exit dialog chosen by the loaded level: pause
		// on title and pauseInGame on game.
		EngineHost.LoadedLevelName = "title";
		Back();
		Assert.Equal(new[] { "pause(Clone)" }, ExitDialogs());
		Back();
		EngineHost.RunFrame();
		EngineHost.LoadedLevelName = "game";
		Back();
		Assert.Equal(new[] { "pauseInGame(Clone)" }, ExitDialogs());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PauseExitDialogYesSavesToastsAndQuitsASecondLaterAndInGameSendsExitGame()
	{
		Start();
		// Popping twice still gives one dialog. Yes (choice 0) works under a pause: it saves at
		// once and shows the transition, then the toast, and it quits only between 55 and 65
		// frames later.
		GameControl.Instance.PopAppExitDialogue();
		GameControl.Instance.PopAppExitDialogue();
		DlgButtonUI[] dlgs = UnityEngine.Object.FindObjectsOfType<DlgButtonUI>();
		Assert.Single(dlgs);
		GameControl.PauseGame();
		dlgs[0].ButtonActSelect(0);
		Assert.True(Saved(dir));
		Assert.NotNull(GameObject.Find("transition"));
		EngineHost.RunFrames(55);
		Assert.False(EngineHost.QuitCalled);
		Assert.Equal("Saved. Closing the game.", ToasterMessage.Instance.displayAnchor.GetComponentInChildren<UnityEngine.UI.Text>().text);
		EngineHost.RunFrames(10);
		Assert.True(EngineHost.QuitCalled);

		string game = Path.Combine(dir, "game");
		Start(game);
		DataClass.Instance.gameData.GameState = GameState.GAME;
		// In a round (GameState GAME), Back gives the in-game dialog. Nothing is saved until Yes,
		// which saves and sends EXITGAME without quitting.
		Back();
		Assert.False(Saved(game));
		UnityEngine.Object.FindObjectOfType<DlgButtonUI>().ButtonActSelect(0);
		Assert.True(Saved(game));
		Assert.Equal(new[] { "EXITGAME" }, events);
		Assert.False(EngineHost.QuitCalled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PausePauseUIAndTheShopNestAndTheOldTimeScaleComesBack()
	{
		Start();
		// pauseUI pauses on top of an earlier 0.5 time scale, and while it is open neither Back
		// nor PopAppExitDialogue opens an exit dialog.
		Scene.Panel<PauseUI>("pauseUI", "UIDontBack").setExitFlagEveryUpdate = true;
		Scene.Dialogs.Shop();
		Time.timeScale = 0.5f;
		Open("pauseUI");
		Assert.Equal(0f, Time.timeScale);
		GameControl.Instance.exitMenuIsPop = false;
		Back();
		GameControl.Instance.PopAppExitDialogue();
		Assert.Empty(ExitDialogs());
		// The shop nests inside pauseUI. Closing pauseUI keeps time at 0, and closing the shop
		// brings back the 0.5 from before.
		Open("creditBuy");
		GameObjectProvider.Instance.QuitObject("pauseUI");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(GameControl.Instance.exitMenuIsPop);
		GameObjectProvider.Instance.QuitObject("creditBuy");
		Assert.Equal(0.5f, Time.timeScale);

		// A forced resume ends every pause, so the next pause and resume run time again.
		GameControl.PauseGame();
		GameControl.ForcedResume();
		GameControl.PauseGame();
		GameControl.ResumeGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PauseComingBackToTheAppInAGamePopsTheInGameExitDialogButNotAfterAnAd()
	{
		Start();
		// Getting focus back outside a round opens nothing. In a round, an ad pause suppresses the
		// dialog once and is cleared, and an open gift dialog suppresses it too. Once the gift
		// closes, pauseInGame appears.
		EngineHost.SendToAll("OnApplicationPause", false);
		Assert.Empty(ExitDialogs());
		DataClass.Instance.gameData.GameState = GameState.GAME;
		EngineHost.SendToAll("OnApplicationPause", true);
		GameControl.adPause = true;
		EngineHost.SendToAll("OnApplicationPause", false);
		Assert.Empty(ExitDialogs());
		Assert.False(GameControl.adPause);
		Scene.Dialogs.Gift();
		Open("gift");
		EngineHost.SendToAll("OnApplicationPause", false);
		Assert.Empty(ExitDialogs());
		GameObjectProvider.Instance.QuitObject("gift");
		EngineHost.SendToAll("OnApplicationPause", false);
		Assert.Equal(new[] { "pauseInGame(Clone)" }, ExitDialogs());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PauseMenuButtonsAndDlgExit()
	{
		Start();
		// The pause menu button opens the in-game exit dialog. Clicking through it to the main
		// menu with OPTION sends only OPTION.
		Scene.Make<PauseMenuUI>("pauseMenu").ButtonAct_PauseInGame();
		Assert.Equal(new[] { "pauseInGame(Clone)" }, ExitDialogs());
		Assert.True(EngineHost.Click(Scene.Dialogs.ToMain("OPTION")));
		Assert.Equal(new[] { "OPTION" }, events);

		DlgExit exit = Scene.Make<DlgExit>("dlgExit");
		// After choices 1 and 2 the data is saved and the quit comes between 55 and 65 frames
		// later. Choice 0 then quits at once.
		exit.ButtonActSelect(1);
		exit.ButtonActSelect(2);
		Assert.True(Saved(dir));
		EngineHost.RunFrames(55);
		Assert.False(EngineHost.QuitCalled);
		Assert.Equal("Saved. Closing the game.", ToasterMessage.Instance.displayAnchor.GetComponentInChildren<UnityEngine.UI.Text>().text);
		EngineHost.RunFrames(10);
		Assert.True(EngineHost.QuitCalled);
		EngineHost.QuitCalled = false;
		exit.ButtonActSelect(0);
		Assert.True(EngineHost.QuitCalled);
		Assert.Empty(EngineHost.Errors);
	}

	// PlayMaker runs the action: OnEnter, then OnUpdate each frame.
	static PMTransition Transition(bool forcedDisable, bool dontClear, bool realTime)
	{
		// The transition closes every open panel except b. a and b are opened before OnEnter so
		// that there is something to close.
		PMTransition t = new PMTransition();
		t.Reset();
		t.quitExceptObj = new[] { "b" };
		t.forcedDisable = forcedDisable;
		t.dontClear = dontClear;
		t.realTime = realTime;
		Open("a");
		Open("b");
		t.OnEnter();
		Assert.NotNull(GameObject.Find("transition"));
		return t;
	}

	static void Run(PMTransition t, int frames)
	{
		for (int i = 0; i < frames; i++) {
			// Each step advances the engine by 0.05 s before OnUpdate, so the action's timer sees
			// a fixed step.
			EngineHost.RunFrame(0.05f);
			t.OnUpdate();
		}
	}

	[Fact]
	public void PauseTransitionClosesTheOtherPanelsAfterItsTimeOnScaledOrRealTime()
	{
		Start();
		DCAnimateClose a = Scene.Panel<DCAnimateClose>("a", null);
		GameObject b = Scene.Panel<RectTransform>("b", null).gameObject;

		// On scaled time the five paused frames don't count. It finishes on the third frame after
		// the resume, closing a through its close animation (isQuit) and removing the transition,
		// while b stays.
		PMTransition t = Transition(false, false, false);
		GameControl.PauseGame();
		Run(t, 5);
		Assert.False(t.Finished);
		GameControl.ResumeGame();
		Run(t, 2);
		Assert.False(t.Finished);
		Run(t, 1);
		Assert.True(t.Finished);
		Assert.True(b.activeSelf && a.isQuit);
		Assert.False(a.gameObject.activeSelf || GameObject.Find("transition") != null);

		// forcedDisable turns a off directly, without its close animation.
		t = Transition(true, false, false);
		Run(t, 4);
		Assert.True(b.activeSelf);
		Assert.False(a.gameObject.activeSelf || a.isQuit);

		// realTime keeps counting while paused, and dontClear leaves both panels open.
		t = Transition(false, true, true);
		GameControl.PauseGame();
		Run(t, 4);
		Assert.True(t.Finished);
		Assert.True(a.gameObject.activeSelf && b.activeSelf);
		Assert.Null(GameObject.Find("transition"));
		Assert.Empty(EngineHost.Errors);
	}
}
