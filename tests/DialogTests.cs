/*
 * Checks the option, dialog, toast, gift, help and tip screens. Start makes a scene in the given
 * directory, the per-instance temp one by default, runs DataInit and keeps the user data; Dispose
 * resets EngineHost and deletes the directory. Toast reads the first displayed toast's text, or
 * null when none shows, and NewDlg makes a dialog from the "dlg" prefab under UIAnchor. The option
 * test restarts in a subdirectory with only the saved settings file copied in, to check what
 * persists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class DialogTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
	UserData user;

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	void Start(string path = null)
	{
		Scene.Start(path ?? dir);
		DataClass.Instance.DataInit();
		user = DataClass.Instance.userData;
	}

	static string Toast()
	{
		Transform shown = ToasterMessage.Instance.displayAnchor;
		return shown.childCount == 0 ? null : shown.GetChild(0).GetComponentInChildren<UnityEngine.UI.Text>().text;
	}

	static Dialogue NewDlg()
	{
		return PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
	}

	[Fact]
	public void OptionTogglesSoundMusicAndLanguageAndTheyAreBackAfterARestart()
	{
		Start();
		CharStatic.dict["char01"].charName = "english";
		// The name label exists before the language switch, so the switch shows in it: "english"
		// then reads 영어.
		CharNameUI charName = Scene.Make<CharNameUI>("charName", c => c.nameText = Scene.Text(c.transform), Scene.UIAnchor);
		OptionUI option = Scene.Dialogs.Options();
		string changed = null;
		SettingData.Instance.OnSettingChange.OnAction += s => changed = s;
		GameObjectProvider.Instance.StartupObject("option");
		Assert.True(option.soundStateTab.tabs[0].activeSelf && option.musicStateTab.tabs[0].activeSelf && option.lanOption.activeSelf);
		Assert.Equal("English", option.langaugeNameText.text);

		// The effect toggle zeroes the effect volume and raises "effect"; the music toggle zeroes
		// both MusicManager and the AudioSource.
		option.ButtonAct_Effect();
		Assert.Equal("effect", changed);
		Assert.Equal(0f, SettingData.Instance.effectVolume);
		Assert.True(option.soundStateTab.tabs[1].activeSelf);
		option.ButtonAct_Music();
		Assert.Equal(0f, MusicManager.volume);
		Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<AudioSource>().volume);
		Assert.True(option.musicStateTab.tabs[1].activeSelf);
		option.ButtonAct_Langugage();
		Assert.Equal("한국어", option.langaugeNameText.text);
		Assert.Equal("영어", charName.nameText.text);
		GameObjectProvider.Instance.QuitObject("option");

		string next = Path.Combine(dir, "next");
		Directory.CreateDirectory(next);
		File.Copy(Path.Combine(dir, "settingData" + DCConst.fileExtString), Path.Combine(next, "settingData" + DCConst.fileExtString));
		Start(next);
		// Setting the volume to 1 before Options means the 0 read afterwards comes from the saved
		// settings.
		MusicManager.volume = 1f;
		option = Scene.Dialogs.Options();
		Assert.Equal(0f, MusicManager.volume);
		Assert.Equal("korean", Localization.language);
		GameObjectProvider.Instance.StartupObject("option");
		Assert.True(option.soundStateTab.tabs[1].activeSelf && option.musicStateTab.tabs[1].activeSelf);
		option.ButtonAct_Langugage();
		option.ButtonAct_Music();
		Assert.Equal("English", option.langaugeNameText.text);
		Assert.Equal(1f, MusicManager.volume);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DialogAnswersOnceHidesEmptyButtonsAndAutoClosesWithNo()
	{
		Start();
		Scene.Dialogs.ArrowSupply();
		List<int> got = new List<int>();
		Dialogue dlg = NewDlg();
		// An empty No label hides the No button; with no icon and no auto flag, the icon and
		// countdown are hidden too.
		dlg.Init("title", null, "message", "Yes", "", got.Add);
		Assert.True(dlg.yesBtn.activeSelf);
		Assert.False(dlg.noBtn.activeSelf || dlg.iconImage.gameObject.activeSelf || dlg.autoText.transform.parent.gameObject.activeSelf);
		// Only the first answer counts, and by the next frame the dialog is destroyed, which
		// Unity's == null reports as true.
		dlg.ButtonActSelect(0);
		dlg.ButtonActSelect(1);
		EngineHost.RunFrame();
		Assert.Equal(new[] { 0 }, got);
		Assert.True(dlg == null);

		dlg = NewDlg();
		dlg.Init("title", Scene.Sprite("icon"), "message", "Yes", "No", got.Add, true);
		Assert.True(dlg.noBtn.activeSelf && dlg.iconImage.gameObject.activeSelf && dlg.autoText.transform.parent.gameObject.activeSelf);
		// The countdown starts at 5 and drops one per second: 1 after four seconds, and the fifth
		// second answers 1, the No choice.
		Assert.Equal("5", dlg.autoText.text);
		EngineHost.RunFrames(4, 1f);
		Assert.Equal("1", dlg.autoText.text);
		Assert.Single(got);
		EngineHost.RunFrame(1f);
		Assert.Equal(new[] { 0, 1 }, got);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DialogNotEnoughArrowsOffersTheSupplyAndGemsGetAToast()
	{
		Start();
		Scene.Dialogs.ArrowSupply();
		NotEnoughCredit.PopNotEnoughDlg(new DCCost(DCCostType.arrow, 1));
		Dialogue dlg = UnityEngine.Object.FindObjectOfType<Dialogue>();
		Assert.Equal("Not enough arrows", dlg.titleText.text);
		Assert.Equal("icon-arrowFull", dlg.iconImage.sprite.name);
		Assert.Equal("Buy", dlg.yesText.text);
		dlg.ButtonActSelect(0);
		Assert.NotNull(GameObject.Find("arrowSupply(Clone)"));

		// A gem shortage gives a toast instead of a dialog, and a free cost adds nothing, so after
		// 31 frames one toast shows and none wait.
		NotEnoughCredit.PopNotEnoughDlg(new DCCost(DCCostType.gem, 1));
		NotEnoughCredit.PopNotEnoughDlg(new DCCost(DCCostType.free));
		EngineHost.RunFrames(31);
		Assert.Equal("Not enough gems.", Toast());
		Assert.Equal(0, ToasterMessage.Instance.storeAnchor.childCount);
		Assert.Null(UnityEngine.Object.FindObjectOfType<Dialogue>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DialogToastsShowOneAtATimeKeepFourWaitingAndDelayOnTheirClock()
	{
		Start();
		MsgTownLvUp lvUp = Scene.Dialogs.Messages();
		ToasterMessage toaster = ToasterMessage.Instance;
		for (int i = 1; i <= 6; i++) toaster.SetSimpleMessage("m" + i);
		Assert.Equal(4, toaster.storeAnchor.childCount);
		EngineHost.RunFrames(31);
		Assert.Equal("m3", Toast());
		Assert.Equal("pop", toaster.anim.lastPlayed);

		// The queue runs on real time while the game is paused; delayed toasts wait on their own clock.
		GameControl.PauseGame();
		lvUp.Init(1, 4);
		toaster.SetObject(lvUp.transform);
		toaster.SetSimpleMessage("scaled", 0.5f, false);
		toaster.SetImageMessage(Scene.Sprite("arrow"), "real", 0.5f, true);
		List<string> seen = new List<string> { "m3" };
		// Records each change of the displayed text over 330 frames, including null when nothing
		// shows.
		for (int f = 0; f < 330; f++) {
			EngineHost.RunFrame();
			if (Toast() != seen.Last()) seen.Add(Toast());
		}
		// The image toast came when four were waiting: the oldest (m4) was dropped.
		Assert.Equal(new[] { "m3", "m5", "m6", "Lv5", "real", null }, seen);
		Assert.True(lvUp.nameTab.tabs[1].activeSelf && lvUp.imageTab.tabs[1].activeSelf);

		// The scaled-time toast waited through the pause and shows only after ResumeGame.
		GameControl.ResumeGame();
		EngineHost.RunFrames(31);
		Assert.Equal("scaled", Toast());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DialogGiftPaysOnceThenNextAndTheBackKeyTakesTheArrow()
	{
		Start();
		GiftUI gift = Scene.Dialogs.Gift();
		List<string> events = GameControl.Instance.fsm.sentEvents;
		int gems = user.GemNum;
		GameObjectProvider.Instance.StartupObject("gift");
		Assert.True(gift.displayTab.tabs[0].activeSelf);
		Assert.Equal("+20", gift.giftGemText.text);
		// The second OK pays nothing and sends no second NEXT, so the gems rise by 20 once.
		gift.ButtonAct_OK();
		gift.ButtonAct_OK();
		Assert.Equal(gems + 20, user.GemNum);
		Assert.Equal(new[] { "NEXT" }, events);
		Assert.False(gift.gameObject.activeSelf);

		user.ConsumeCost(new DCCost(DCCostType.arrow, 3));
		// Reopens the gift up to 20 times until its second display tab is active.
		for (int i = 0; i < 20 && !gift.displayTab.tabs[1].activeSelf; i++) {
			GameObjectProvider.Instance.QuitObject("gift");
			GameObjectProvider.Instance.StartupObject("gift");
		}
		// Escape on that tab leaves ArrowNum at 3, the gems unchanged and a second NEXT.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.Equal(3, user.ArrowNum);
		Assert.Equal(gems + 20, user.GemNum);
		Assert.Equal(new[] { "NEXT", "NEXT" }, events);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DialogHelpPagesWrapAndTheTipShowsOnceAsTheFlagTestSees()
	{
		Start();
		HelpPage help = Scene.Dialogs.Help(3);
		GameObjectProvider.Instance.StartupObject("help");
		Assert.StartsWith("<color=yellow>1</color>", help.pageText.text);
		// Pages wrap: Prev from page 1 goes to page 3, and two Next calls from page 3 reach page
		// 2.
		help.ButtonAct_Prev();
		Assert.True(help.pageTab.tabs[2].activeSelf);
		Assert.Equal("<color=yellow>3</color><size=26>/3</size>", help.pageText.text);
		help.ButtonAct_Next();
		help.ButtonAct_Next();
		Assert.True(help.pageTab.tabs[1].activeSelf && !help.pageTab.tabs[2].activeSelf);
		Assert.Equal("pop", help.pageAnim.lastPlayed);

		PMUserFlagTest test = new PMUserFlagTest();
		test.Reset();
		test.flagName = "tip01";
		test.equal = new FsmEvent("EQUAL");
		test.lessThan = new FsmEvent("LESS");
		test.greaterThan = new FsmEvent("GREATER");
		test.OnEnter();
		TipUI tip = Scene.Panel<TipUI>("tip", null);
		GameObjectProvider.Instance.StartupObject("tip");
		Assert.True(tip.gameObject.activeSelf);
		// The three OnEnter calls send GREATER before the tip has shown, EQUAL after it, and LESS
		// once integer1 is 0; the tip opens only the first time.
		test.OnEnter();
		GameObjectProvider.Instance.QuitObject("tip");
		GameObjectProvider.Instance.StartupObject("tip");
		Assert.False(tip.gameObject.activeSelf);
		test.integer1 = 0;
		test.OnEnter();
		Assert.Equal(new[] { "GREATER", "EQUAL", "LESS" }, test.Fsm.sentEvents);
		Assert.True(test.Finished);
		Assert.Empty(EngineHost.Errors);
	}
}
