using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	static readonly string[] Names = { "coin", "heart", "earnedGem", "dist", "stage", "gem", "arrow" };

	[Fact]
	public void HudTextsFollowTheDataThroughItsEventsAndStopWhileClosed()
	{
		Scene.Start(dir);
		GameData game = DataClass.Instance.gameData;
		UserData user = DataClass.Instance.userData;
		GameObject hud = Scene.Hud();
		Func<string[]> texts = () => Names.Select(n => hud.transform.Find(n).GetComponentInChildren<Text>(true).text).ToArray();
		GameObject retry = hud.transform.Find("heart/retry").gameObject;
		game.currentStageNum = 3;
		game.gameGoalDistance = 100f;
		GameObjectProvider.Instance.StartupObject("hud");
		Assert.Equal(new[] { "0", "0", "+0", "0.0m", "STAGE 3", "0", "5" }, texts());

		game.CoinNum = 12;
		game.retryNum = 1;
		game.HeartNum = 2;
		game.EarnedGem = 4;
		game.Distance = 12.97f;
		game.currentStageNum = 4;
		user.ArrowNum = 7;
		user.GemNum = 40;
		// The gem counter counts up in real time, also while the game is paused.
		Time.timeScale = 0f;
		EngineHost.RunFrames(6);
		int counting = int.Parse(texts()[5]);
		Assert.InRange(counting, 1, 39);
		EngineHost.RunFrames(30);
		Assert.Equal(new[] { "12", "2", "+4", "12.9m", "STAGE 3", "40", "7" }, texts());
		Assert.True(retry.activeSelf);

		// No retry left hides the retry heart; a negative distance shows as 0.
		game.retryNum = 0;
		game.HeartNum = 1;
		game.Distance = -3f;
		Assert.False(retry.activeSelf);
		Assert.Equal("0.0m", texts()[3]);
		// A recovery fills the hearts and shows the retry heart at once.
		DataClass.Instance.GameRecovery();
		Assert.True(retry.activeSelf);
		Assert.Equal(game.GetMaxHeart().ToString(), texts()[1]);

		// Closed, the texts keep what they showed; started again, they show the data as it is now.
		GameObjectProvider.Instance.QuitObject("hud");
		string[] shown = texts();
		game.CoinNum = 99;
		game.HeartNum = 3;
		game.EarnedGem = 9;
		game.Distance = 15f;
		user.ArrowNum = 6;
		user.GemNum = 7;
		EngineHost.RunFrames(40);
		Assert.Equal(shown, texts());
		GameObjectProvider.Instance.StartupObject("hud");
		EngineHost.RunFrames(40);
		Assert.Equal(new[] { "99", "3", "+9", "15.0m", "STAGE 4", "7", "6" }, texts());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LeftTimeCountsDownToTheOffsetClocksMidnightAndFillsItsGauge()
	{
		Scene.Start(dir);
		DataClass data = DataClass.Instance;
		LeftTimeToPDTUI left = Scene.Hud().GetComponentInChildren<LeftTimeToPDTUI>(true);
		// The offset clock at 23:58:00.25: 1 min 59.75 s to its midnight.
		data.timeDiffToPDT = DateTime.Now - DateTime.Now.Date.AddDays(1).AddSeconds(-119.75);
		GameObjectProvider.Instance.StartupObject("hud");
		Assert.Equal("-", left.leftTimeText.text);
		EngineHost.RunFrame();
		Assert.Equal("01:59", left.leftTimeText.text);
		Assert.Equal(1f - 119.75f / 86400f, left.leftTimeGauge.localScale.x, 5);

		// Half a minute on: the text waits for its next refresh, a second after the last.
		data.timeDiffToPDT -= TimeSpan.FromSeconds(30);
		EngineHost.RunFrames(30);
		Assert.Equal("01:59", left.leftTimeText.text);
		EngineHost.RunFrames(31);
		Assert.Equal("01:29", left.leftTimeText.text);

		// Past midnight the count goes on to the next one, with hours; the gauge starts empty.
		data.timeDiffToPDT -= TimeSpan.FromSeconds(90);
		EngineHost.RunFrames(61);
		Assert.Equal("23:59:59", left.leftTimeText.text);
		Assert.Equal(0f, left.leftTimeGauge.localScale.x, 4);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CostLabelShowsFreeUnavailableShortAndDoubleCostsWithTheCurrencyIcon()
	{
		Scene.Start(dir);
		DCCostControl label = Scene.CostLabel();
		Image icon = label.costType;
		Func<string> text = () => label.amountText.text;

		label.Cost = new DCCost(DCCostType.gem, 300);
		Assert.Equal("300", text());
		Assert.True(icon.gameObject.activeSelf);
		Assert.Equal("gem", icon.sprite.name);
		Assert.Equal(new Vector2(8f, 8f), icon.rectTransform.sizeDelta);
		Assert.Equal("", label.Cost.ToString());

		label.Cost = new DCCost(DCCostType.arrow, 12345);
		Assert.Equal("12.3K", text());
		Assert.Equal("arrow", icon.sprite.name);

		label.Cost = new DCCost(DCCostType.free);
		Assert.Equal("", text());
		Assert.False(icon.gameObject.activeSelf);
		Assert.Equal("Free", label.Cost.ToString());

		label.Cost = new DCCost(DCCostType.notAvailable, 50);
		Assert.Equal("-", text());
		Assert.False(icon.gameObject.activeSelf);
		Assert.Equal("Not available", label.Cost.ToString(100));

		// An icon that keeps its aspect keeps its size.
		icon.preserveAspect = true;
		icon.rectTransform.sizeDelta = new Vector2(40f, 20f);
		label.CostDouble = new DCDoubleCost(DCCostType.gem, 2.5);
		Assert.Equal("2.5", text());
		Assert.True(icon.gameObject.activeSelf);
		Assert.Equal(new Vector2(40f, 20f), icon.rectTransform.sizeDelta);
		label.CostDouble = new DCDoubleCost(DCCostType.gem, 1234567);
		Assert.Equal("1.2M", text());
		label.CostDouble = new DCDoubleCost(DCCostType.notAvailable);
		Assert.Equal("-", text());
		label.CostDouble = new DCDoubleCost(DCCostType.free);
		Assert.Equal("", text());
		Assert.False(icon.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}
