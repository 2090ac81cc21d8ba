/*
 * Drives the title, mode and stage menus, the character and background selectors, the arrow shop
 * and the arrow supply timer through their button and drag handlers. It then checks the user data,
 * the state machine events, toasts and dialogs they leave behind. Each test starts the scene in
 * its own temporary folder, which Dispose deletes. Frames pass only through EngineHost.RunFrame
 * and RunFrames, so slides, page turns and timers are checked after a set count of frames. Each
 * test ends by asserting the host logged no errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class MenuTests : IDisposable
{
	/// <summary>
	/// A fresh GUID gives each test instance its own folder for saved files.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	/// <summary>
	/// Tests that must add data before the menus exist, such as the background test, call
	/// Scene.Start and Scene.Menus apart instead.
	/// </summary>
	Scene.MenuParts Start()
	{
		Scene.Start(dir);
		return Scene.Menus();
	}

	static UserData User { get { return DataClass.Instance.userData; } }
	/// <summary>
	/// Tests compare the whole list, so an event sent twice, or sent when it should not be, fails
	/// the check.
	/// </summary>
	static List<string> Events { get { return GameControl.Instance.fsm.sentEvents; } }
	/// <summary>
	/// Inactive toasts are included, in child order, so a test can check the full sequence of
	/// messages.
	/// </summary>
	static string[] Toasts { get { return ToasterMessage.Instance.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray(); } }
	static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }
	static GameObject Open(string name) { return GameObjectProvider.Instance.StartupObject(name); }
	static bool On(DCTab tab, int i) { return tab.tabs[i].activeSelf; }

	/// <summary>
	/// Reads the user data file back from disk, proving a purchase or selection was written and not
	/// only held in memory.
	/// </summary>
	static UserData Saved()
	{
		return DCFileManager.ByteArrayToObject<UserData>(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "userData" + DCConst.fileExtString)));
	}

	/// <summary>
	/// Turns the object off and on, so its disable and enable handlers run before the next press.
	/// </summary>
	static void Reopen(Component c)
	{
		c.gameObject.SetActive(false);
		c.gameObject.SetActive(true);
	}

	// The drag handlers read touch 0 at their begin and end.
	static void Swipe(Component ui, float fromX, float toX)
	{
		// A start x greater than the end x is a leftward drag, which the tests use for the next
		// page or item; the reverse goes back.
		EngineHost.SetTouches(new Touch { position = new Vector2(fromX, 500f) });
		ui.SendMessage("OnBeginDrag");
		EngineHost.SetTouches(new Touch { position = new Vector2(toX, 500f) });
		ui.SendMessage("OnEndDrag");
		EngineHost.ClearTouches();
	}

	[Fact]
	public void TitleStartPaysTheArrowOnceAndSendsStartGameElseTheArrowDialogOpensTheSupply()
	{
		Scene.MenuParts m = Start();
		EngineHost.RunFrame();
		Assert.Equal(TimerState.Complete, ArrowSupplyTimer.Instance.state);
		// Two presses in a row pay one arrow, 5 to 4, and send STARTGAME once. The supply timer
		// leaves Complete for Updated once the count is below the full five.
		m.start.ButtonAct_StartGame();
		m.start.ButtonAct_StartGame();
		Assert.Equal(4, User.ArrowNum);
		Assert.Equal(TimerState.Updated, ArrowSupplyTimer.Instance.state);
		Assert.Equal(new[] { "STARTGAME" }, Events);

		Reopen(m.start);
		// With no arrows the press sends nothing and opens the "Not enough arrows" dialog.
		User.ArrowNum = 0;
		m.start.ButtonAct_StartGame();
		Assert.Equal(new[] { "STARTGAME" }, Events);
		Dialogue dlg = Find<Dialogue>();
		Assert.Equal("Not enough arrows", dlg.titleText.text);
		// Option 1 only closes the dialog; option 0 opens the arrow supply, and the dialog is gone
		// one frame later.
		dlg.ButtonActSelect(1);
		Assert.Null(Find<ArrowSupplyUI>());
		m.start.ButtonAct_StartGame();
		Find<Dialogue>().ButtonActSelect(0);
		Assert.NotNull(Find<ArrowSupplyUI>());
		EngineHost.RunFrame();
		Assert.Null(Find<Dialogue>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ModeSelectSetsTheModeAndSendsSelectOnceElseTheDialog()
	{
		Scene.MenuParts m = Start();
		// The first press sets the mode and sends SELECT; the second is ignored, so the mode stays
		// Running. Unlike the title start, this spends no arrow.
		m.select.ButtonAct_StartGame("GAME_RUNNING");
		m.select.ButtonAct_StartGame("GAME_NORMAL");
		Assert.Equal(DCGameMode.Running, DataClass.Instance.gameData.gameMode);
		Assert.Equal(new[] { "SELECT" }, Events);
		Assert.Equal(5, User.ArrowNum);

		Reopen(m.select);
		User.ArrowNum = 0;
		// With no arrows the mode is left as it was, no event is sent and the shortage dialog
		// opens.
		m.select.ButtonAct_StartGame("GAME_NORMAL");
		Assert.Equal(DCGameMode.Running, DataClass.Instance.gameData.gameMode);
		Assert.Single(Events);
		Assert.NotNull(Find<Dialogue>());
		Assert.Empty(EngineHost.Errors);
	}

	void Cleared(int stage)
	{
		// Sets all three stage counters alike, so the next stage to play is stage + 1.
		User.clearStageNum = User.lastStageNum = User.lastClearStageNum = stage;
	}

	[Fact]
	public void StageMapOpensOnTheNextStagesPageAndShowsEachSlotsState()
	{
		Scene.MenuParts m = Start();
		// With stage 6 cleared, the map opens on page 2, stages 6 to 10 on the even page. Slot 6
		// is normal, slot 7 is playable ("unlockFix") with its link from the previous slot shown,
		// and slot 8 is locked with no link. The even page sits at x 0 and the odd one off screen
		// at 1380.
		Cleared(6);
		Open("stageSelect");
		StageSelectUI s = m.stage;
		Assert.Equal("PAGE <color=cyan>2</color>", s.pageText.text);
		Assert.Equal(new[] { "6", "7", "8", "9", "10" }, s.slotsEven.Select(x => x.stageNumText.text));
		Assert.Equal(new[] { "normal", "unlockFix", "lock" }, s.slotsEven.Take(3).Select(x => x.GetComponent<Animator>().lastPlayed));
		Assert.True(s.slotsEven[1].prevLinkObj.activeSelf);
		Assert.False(s.slotsEven[2].prevLinkObj.activeSelf);
		Assert.Equal("slotNormal", s.slotsEven[0].slotImage.sprite.name);
		Assert.Equal(Color.white, s.slotsEven[0].stageNumText.color);
		Assert.Equal(Vector2.zero, s.pageEvenAnchor.anchoredPosition);
		Assert.Equal(1380f, s.pageOddAnchor.anchoredPosition.x);
		Assert.Equal(440f, ((RectTransform)s.slotsOdd[4].transform.parent).anchoredPosition.x);
		// Page 2 is the last reachable page here, so only the previous button shows and the link
		// to the next page is hidden.
		Assert.True(s.prevButtonObj.gameObject.activeSelf);
		Assert.False(s.nextButtonObj.gameObject.activeSelf);
		Assert.False(s.nextLinkObj[1].activeSelf);

		GameObjectProvider.Instance.QuitObject("stageSelect");
		// After clearing stage 9 the next stage, 10, is still on page 2.
		Cleared(9);
		Open("stageSelect");
		Assert.Equal("PAGE <color=cyan>2</color>", s.pageText.text);
		Assert.False(s.nextButtonObj.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StageMapTurnsPagesBySwipeAndBouncesAtTheEnds()
	{
		Scene.MenuParts m = Start();
		Cleared(6);
		Open("stageSelect");
		StageSelectUI s = m.stage;
		// A leftward swipe on the last reachable page only bounces: 30 units out after 6 frames,
		// back to 0 after 18.
		Swipe(s, 1200f, 800f);
		EngineHost.RunFrames(6);
		Assert.Equal(-30f, s.pageEvenAnchor.anchoredPosition.x, 1);
		EngineHost.RunFrames(12);
		Assert.Equal(0f, s.pageEvenAnchor.anchoredPosition.x, 1);
		Assert.Equal("PAGE <color=cyan>2</color>", s.pageText.text);

		// Two rightward swipes end on page 1 only. While the page turns, the previous button is
		// not interactable.
		Swipe(s, 800f, 1200f);
		Swipe(s, 800f, 1200f);
		Assert.False(s.prevButtonObj.interactable);
		EngineHost.RunFrames(20);
		Assert.Equal("PAGE <color=cyan>1</color>", s.pageText.text);
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, s.slotsOdd.Select(x => x.stageNumText.text));
		Assert.Equal(0f, s.pageOddAnchor.anchoredPosition.x, 1);
		// Page 1 now shows stages 1 to 5 at x 0, and the even page has moved out to 1280. Page 1
		// has no previous button, and the next button and link show.
		Assert.Equal(1280f, s.pageEvenAnchor.anchoredPosition.x, 1);
		Assert.False(s.prevButtonObj.gameObject.activeSelf);
		Assert.True(s.nextButtonObj.gameObject.activeSelf && s.nextButtonObj.interactable);
		Assert.True(s.nextLinkObj[0].activeSelf);

		// A rightward swipe on page 1 bounces the other way, 30 units out after 6 frames.
		Swipe(s, 800f, 1200f);
		EngineHost.RunFrames(6);
		Assert.Equal(30f, s.pageOddAnchor.anchoredPosition.x, 1);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void APlayableSlotPaysSetsTheStageCountsAndSendsTheModesEvent()
	{
		Scene.MenuParts m = Start();
		Cleared(6);
		User.record.gamePlayCount = 9;
		SettingData.Instance.rankDisplayType = 3;
		Open("stageSelect");
		StageSelectUI s = m.stage;
		// The locked slot 8 sends nothing. The playable slot 7 pays an arrow, sets stage 7 and
		// raises the play count from 9 to 10, which completes the ten-plays achievement. It also
		// counts one game and resets rankDisplayType from 3 to 0.
		s.slotsEven[2].ButtonAct_Select();
		Assert.Empty(Events);
		s.slotsEven[1].ButtonAct_Select();
		Assert.Equal(new[] { "GAME_NORMAL" }, Events);
		Assert.Equal(4, User.ArrowNum);
		Assert.Equal(7, (int)DataClass.Instance.gameData.currentStageNum);
		Assert.Equal(10, (int)User.record.gamePlayCount);
		Assert.Equal(1, DataClass.Instance.gameData.gameCount);
		Assert.True(DCAchievementManager.Instance.GetAchieveEntityByName("gamePlay10times").isComplete);
		Assert.Equal(0, SettingData.Instance.rankDisplayType);

		GameObjectProvider.Instance.QuitObject("stageSelect");
		// In running mode the slots switch to the running sprite with a blue text shadow. Stage 1
		// is playable, and selecting it sends GAME_RUNNING and sets rankDisplayType to 2.
		DataClass.Instance.gameData.gameMode = DCGameMode.Running;
		Open("stageSelect");
		Assert.Equal("slotRunning", s.slotsOdd[0].slotImage.sprite.name);
		Assert.Equal(new Color(0, 0, 1), s.slotsOdd[0].stageNumText.GetComponent<Shadow>().effectColor);
		Assert.Equal("unlockFix", s.slotsOdd[0].GetComponent<Animator>().lastPlayed);
		s.slotsOdd[0].ButtonAct_Select();
		Assert.Equal("GAME_RUNNING", Events.Last());
		Assert.Equal(2, SettingData.Instance.rankDisplayType);

		// Without arrows a playable slot sends nothing and opens the shortage dialog.
		User.ArrowNum = 0;
		s.slotsOdd[0].ButtonAct_Select();
		Assert.Equal(2, Events.Count);
		Assert.NotNull(Find<Dialogue>());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void InGameStageMapUnlocksOnItsFirstPageAfterAClearSendsSelectAndBackExits()
	{
		Scene.MenuParts m = Start();
		// Stage 5 just cleared while playing it, so slot 6 plays "unlock". After turning away and
		// back, the same slot shows the settled "unlockFix".
		Cleared(5);
		DataClass.Instance.gameData.currentStageNum = 5;
		Open("stageSelectInGame");
		StageSelectInGameUI s = m.stageInGame;
		Animator next = s.slotsEven[0].GetComponent<Animator>();
		Assert.Equal("unlock", next.lastPlayed);
		s.ButtonAct_PrevPage();
		EngineHost.RunFrames(20);
		s.ButtonAct_NextPage();
		EngineHost.RunFrames(20);
		Assert.Equal("unlockFix", next.lastPlayed);

		// In game, a slot sends SELECT rather than a mode event, sets stage 6 and pays an arrow.
		// Escape on the next frame sends EXITGAME.
		s.slotsEven[0].ButtonAct_Select();
		Assert.Equal(new[] { "SELECT" }, Events);
		Assert.Equal(6, (int)DataClass.Instance.gameData.currentStageNum);
		Assert.Equal(4, User.ArrowNum);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.Equal(new[] { "SELECT", "EXITGAME" }, Events);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CharacterSelectScrollsSelectsOwnedAndHiresOrShowsTheShortage()
	{
		Scene.MenuParts m = Start();
		// The playable character is built under this object's own transform, so the hired
		// character's model can be checked after selection.
		CharPlayerable player = Scene.Make<CharPlayerable>("player", c => c.anchor = c.transform);
		m.charBtn.ButtonAct_CharSelect();
		CharSelectUI c = m.charSelect;
		Assert.True(c.gameObject.activeSelf);
		// The scroll view is enabled only one frame after opening, starting on page 0, Archer,
		// which is owned. The third character slot is hidden, and the unowned second one is drawn
		// with the inactive material.
		Assert.False(c.scrollRect.enabled);
		EngineHost.RunFrame();
		Assert.True(c.scrollRect.enabled);
		Assert.Equal(0, c.scrollRect.GetComponent<HorizontalScrollSnap>().CurrentPage);
		Assert.Equal("Archer", c.nameText.text);
		Assert.True(On(c.buttonTab, 0));
		Assert.False(c.charTransAnchor[2].parent.gameObject.activeSelf);
		Image locked = c.charTransAnchor[1].GetChild(0).GetComponent<Image>();
		Assert.Same(c.deactiveMat, locked.material);

		// Scrolling to 0.75 shows Ranger with its hire button at 300 gems. The selected character
		// stays char01, since an unowned one is not selected.
		c.OnScrollValueChange(new Vector2(0.75f, 0f));
		Assert.Equal("Ranger", c.nameText.text);
		Assert.True(On(c.selectTab, 1) && On(c.buttonTab, 1));
		Assert.Equal("300", c.hireCostControl.amountText.text);
		Assert.Equal("char01", User.SelectedChar);
		// With no gems the hire only shows a toast and buys nothing.
		c.ButtonAct_HireChar();
		Assert.Contains("Not enough gems.", Toasts);
		Assert.DoesNotContain("char02", User.purchasedItemList);

		// With exactly 300 gems, hiring spends them all and selects char02 with the owned tabs and
		// normal material. It completes the all-characters achievement, saves the purchase to disk
		// and spawns the tada effect.
		User.GemNum = 300;
		c.ButtonAct_HireChar();
		Assert.Equal(0, User.GemNum);
		Assert.Equal("char02", User.SelectedChar);
		Assert.True(On(c.selectTab, 0) && On(c.buttonTab, 0));
		Assert.NotSame(c.deactiveMat, locked.material);
		Assert.True(DCAchievementManager.Instance.GetAchieveEntityByName("collectAllChar").isComplete);
		Assert.Contains("char02", Saved().purchasedItemList);
		Assert.NotNull(GameObject.Find("tadaEffect(Clone)"));
		// One frame later the showcase, name label and playable character have switched to char02.
		// The name label also follows a language change at once.
		EngineHost.RunFrame();
		Assert.Equal("char02-showcase(Clone)", m.charShowcase.anchor.GetChild(0).name);
		Assert.Equal("Ranger", m.charName.nameText.text);
		Assert.Equal("char02-playable(Clone)", player.currentControl.name);
		Localization.language = "korean";
		Assert.Equal("레인저", m.charName.nameText.text);

		// Scrolling back to 0.1 selects the owned char01 again. The showcase's select button
		// reopens the closed selector.
		c.OnScrollValueChange(new Vector2(0.1f, 0f));
		Assert.Equal("char01", User.SelectedChar);
		GameObjectProvider.Instance.QuitObject(c.gameObject);
		m.charShowcase.ButtonAct_Select();
		Assert.True(c.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BackgroundSelectWrapsAroundAndBuysWhileTheShowcaseSlidesToIt()
	{
		Scene.Start(dir);
		// Adds a third background, bg03, priced at 100 gems, before the menus are built.
		Scene.Background("bg03", new DCCost(DCCostType.gem, 100));
		Scene.MenuParts m = Scene.Menus();
		BGSelectorUI b = Open("bgSelect").GetComponent<BGSelectorUI>();
		Transform show = m.bgShowcase.targetAnchor;
		Assert.Equal("bg01", b.bgNameText.text);
		Assert.True(On(b.btnSelect, 0));
		// The second Next comes while the showcase still slides, so only one step is made, from
		// bg01 to bg02. The unowned bg02 shows the buy tab at 200 gems.
		b.ButtonAct_Next();
		b.ButtonAct_Next();
		Assert.Equal("bg02", User.SelectedBg);
		Assert.True(On(b.btnSelect, 1));
		Assert.Equal("200", b.bgCostControl.amountText.text);
		// The incoming background starts 15 units to the right. After 25 frames it rests at 0 as
		// the only child, opaque but drawn with the inactive material since it is not owned.
		Transform bg = show.GetChild(1);
		Assert.Equal(15f, bg.localPosition.x);
		EngineHost.RunFrames(25);
		Assert.Equal(1, show.childCount);
		Assert.Equal(0f, bg.localPosition.x, 1);
		SpriteGroupRenderAnim anim = bg.GetComponent<SpriteGroupRenderAnim>();
		Assert.Equal(1f, anim.renders[0].color.a);
		Assert.Same(anim.deactiveMat[0], anim.renders[0].sharedMaterial);

		// With too few gems the buy only toasts. With 300 it costs 200, leaving 100, saves bg02 as
		// purchased and selected, switches to the owned tab and material and spawns the tada
		// effect.
		b.ButtonAct_BGBuy();
		Assert.Contains("Not enough gems.", Toasts);
		User.GemNum = 300;
		b.ButtonAct_BGBuy();
		Assert.Equal(100, User.GemNum);
		Assert.Contains("bg02", Saved().purchasedItemList);
		Assert.Equal("bg02", Saved().SelectedBg);
		Assert.True(On(b.btnSelect, 0));
		Assert.NotSame(anim.deactiveMat[0], anim.renders[0].sharedMaterial);
		Assert.NotNull(GameObject.Find("tadaEffect(Clone)"));
		Assert.False(DCAchievementManager.Instance.GetAchieveEntityByName("collectAllBg").isComplete);
		// Buying bg03 for the remaining 100 gems completes the all-backgrounds achievement.
		b.ButtonAct_Next();
		EngineHost.RunFrames(25);
		b.ButtonAct_BGBuy();
		Assert.True(DCAchievementManager.Instance.GetAchieveEntityByName("collectAllBg").isComplete);

		// Next from the last background wraps to bg01, sliding in from +15. Prev from bg01 wraps
		// to bg03, sliding in from -15.
		b.ButtonAct_Next();
		Assert.Equal("bg01", User.SelectedBg);
		Assert.Equal(15f, show.GetChild(1).localPosition.x);
		EngineHost.RunFrames(25);
		b.ButtonAct_Prev();
		Assert.Equal("bg03", User.SelectedBg);
		Assert.Equal(-15f, show.GetChild(1).localPosition.x);
		EngineHost.RunFrames(25);
		// A rightward swipe goes back from bg03 to bg02, and a leftward one forward again to bg03.
		Swipe(b, 800f, 1200f);
		Assert.Equal("bg02", User.SelectedBg);
		EngineHost.RunFrames(25);
		Swipe(b, 1200f, 800f);
		Assert.Equal("bg03", User.SelectedBg);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PlayableBackgroundIsTheOwnedSelectionElseBg01()
	{
		Start();
		User.SelectedBg = "bg02";
		// A selected background that is not owned falls back to bg01's playable model; once owned,
		// its own is used.
		Assert.Equal("bg01-playable(Clone)", Scene.Make<BackgroundPlayable>("bg", b => b.targetAnchor = b.transform).transform.GetChild(0).name);
		User.purchasedItemList.Add("bg02");
		Assert.Equal("bg02-playable(Clone)", Scene.Make<BackgroundPlayable>("bg", b => b.targetAnchor = b.transform).transform.GetChild(0).name);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ArrowSupplySellsOneForGemsUnderTheCapAndFillsAfterARewardVideo()
	{
		Start();
		ArrowSupplyUI s = Open("arrowSupply").GetComponent<ArrowSupplyUI>();
		// One arrow costs 10 gems. With no video ready, the ad button is not interactable.
		Assert.Equal("10", s.arrowOneCost.amountText.text);
		Assert.False(s.adBtn.interactable);
		// At five arrows both buttons only toast that arrows are full. At four, 9 gems is too few,
		// while 10 buys one arrow and leaves 0 gems; the toasts record all four messages in order.
		s.ButtonAct_OneArrow();
		s.ButtonAct_FullArrow();
		User.ArrowNum = 4;
		User.GemNum = 9;
		s.ButtonAct_OneArrow();
		Assert.Equal(4, User.ArrowNum);
		User.GemNum = 10;
		s.ButtonAct_OneArrow();
		Assert.Equal(5, User.ArrowNum);
		Assert.Equal(0, User.GemNum);
		Assert.Equal(new[] { "Your arrows are full.", "Your arrows are full.", "Not enough gems.", "One arrow added." }, Toasts);

		User.ArrowNum = 1;
		// Once the "reward" zone is ready and the UI is reopened, the ad button works. The full
		// refill sets arrows to 5, pauses the game for the ad and closes the UI by the next frame.
		UnityAdsHelper.readyZones.Add("reward");
		Reopen(s);
		Assert.True(s.adBtn.interactable);
		s.ButtonAct_FullArrow();
		Assert.Equal(5, User.ArrowNum);
		Assert.True(GameControl.adPause);
		EngineHost.RunFrame();
		Assert.True(s == null);

		// With only AdColony ready, the refill still fills to five and plays one AdColony video.
		UnityAdsHelper.readyZones.Clear();
		AdColonySupportMgr.ready = true;
		User.ArrowNum = 2;
		int shown = AdColonySupportMgr.videosShown;
		Open("arrowSupply").GetComponent<ArrowSupplyUI>().ButtonAct_FullArrow();
		Assert.Equal(5, User.ArrowNum);
		Assert.Equal(shown + 1, AdColonySupportMgr.videosShown);
		Assert.Empty(EngineHost.Errors);
	}

	void TimeUp()
	{
		// Puts the last supply 11 minutes back and the next one 2 seconds past, so the timer is
		// due on its next check.
		User.lastArrowSupplyTime = DateTime.Now.AddMinutes(-11).ToOADate();
		User.nextArrowSupplyTime = DateTime.Now.AddSeconds(-2).ToOADate();
	}

	[Fact]
	public void SupplyTimerGivesAnArrowWhenTimeIsUpAndTheGaugeAndCountsFollow()
	{
		Scene.MenuParts m = Start();
		EngineHost.RunFrame();
		// At full arrows the gauge reads MAX. Spending two starts the ten-minute countdown, and
		// both counters show 3.
		Assert.Equal("MAX", m.gauge.leftTimeText.text);
		User.ConsumeArrow();
		User.ConsumeArrow();
		Assert.Equal("10:00", m.gauge.leftTimeText.text);
		Assert.Equal("3", m.arrow.arrowText.text);
		Assert.Equal("3", m.arrowSlot.heartNumText.text);

		TimeUp();
		// On the first frame after the time is up the gauge reads MAX. By the next frame an arrow
		// has been added and the countdown restarts at 10:00, since 4 is still below five.
		EngineHost.RunFrame();
		Assert.Equal("MAX", m.gauge.leftTimeText.text);
		EngineHost.RunFrame();
		Assert.Equal(4, User.ArrowNum);
		Assert.Equal(TimerState.Updated, ArrowSupplyTimer.Instance.state);
		Assert.Equal("10:00", m.gauge.leftTimeText.text);
		Assert.Equal("4", m.arrow.arrowText.text);

		// The timer keeps adding arrows with the gauge inactive, reaching five and Complete. The
		// reactivated gauge reads MAX at once.
		m.gauge.gameObject.SetActive(false);
		TimeUp();
		EngineHost.RunFrames(3);
		Assert.Equal(5, User.ArrowNum);
		Assert.Equal(TimerState.Complete, ArrowSupplyTimer.Instance.state);
		Assert.Equal("5", m.arrowSlot.heartNumText.text);
		m.gauge.gameObject.SetActive(true);
		Assert.Equal("MAX", m.gauge.leftTimeText.text);
		Assert.Empty(EngineHost.Errors);
	}
}
