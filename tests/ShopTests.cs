using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));
	CreditBuy shop;
	UserData user;

	public void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	// The start scene, the shop, billing connected and the toasts ready (half a second), the shop opened.
	void Open()
	{
		Scene.Start(dir);
		DataClass.Instance.DataInit();
		user = DataClass.Instance.userData;
		shop = Scene.Dialogs.Shop();
		EngineHost.RunFrames(31);
		GameObjectProvider.Instance.StartupObject("creditBuy");
	}

	/// <summary>
	/// The text of the first toast on display, or null when none shows.
	/// </summary>
	static string Toast()
	{
		Transform shown = ToasterMessage.Instance.displayAnchor;
		return shown.childCount == 0 ? null : shown.GetChild(0).GetComponent<MsgSimpleText>().msgText.text;
	}

	/// <summary>
	/// Reads back the user data the game wrote to its save file in dir.
	/// </summary>
	static UserData Saved(string dir)
	{
		return DCFileManager.ByteArrayToObject<UserData>(File.ReadAllBytes(Path.Combine(dir, "userData" + DCConst.fileExtString)));
	}

	[Fact]
	public void ShopPausesListsItemsAnUnpaidPurchaseGivesNothingAndClosingSaves()
	{
		Open();
		Assert.Equal(0f, Time.timeScale);
		ShopInAppItemSlot slot = shop.goldSlot[1];
		Assert.Equal("Gems 550", slot.itemName.text);
		Assert.Equal("+10%", slot.bonusName.text);
		Assert.Equal("$4.99", slot.buyBtnName.text);
		Assert.False(shop.goldSlot[0].bonusName.gameObject.activeSelf);
		Assert.False(shop.freeBtn.gameObject.activeSelf);
		int gems = user.GemNum;

		// With neither flag set, the purchase fails at the next frame: the waiting screen goes, no
		// gems arrive, one purchase request is sent, the item state returns to 0 and the buy tab
		// shows.
		slot.ButtonAct();
		Transform waiting = Scene.UIAnchor.Find("waitingScreen");
		Assert.True(waiting.gameObject.activeSelf);
		EngineHost.RunFrame();
		Assert.False(waiting.gameObject.activeSelf);
		Assert.Equal(gems, user.GemNum);
		Assert.Equal("Product Purchase Failed", AndroidPopUp.shown.Last().title);
		Assert.Equal(new[] { "purchase:gem_pack_02" }, AndroidInAppPurchaseManager.Client.requests);
		Assert.Equal(0, (int)AppData.Instance.inAppItemData[1].state);
		Assert.True(slot.buttonTab.tabs[0].activeSelf);
		Assert.Null(UnityEngine.Object.FindObjectOfType<PurchaseHandler>());

		user.GemNum = 77;
		// Closing resumes time and saves the changed gem count.
		GameObjectProvider.Instance.QuitObject("creditBuy");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(77, Saved(dir).GemNum);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShopPaidPurchaseAddsGemsAndBonusAndAnUnpaidConsumeIsRetried()
	{
		Open();
		int gems = user.GemNum;
		AndroidInAppPurchaseManager.NextPurchasePaid = AndroidInAppPurchaseManager.NextConsumePaid = true;
		shop.goldSlot[1].ButtonAct();
		EngineHost.RunFrames(2);
		// 550 gems plus the 10% bonus of 55 make 605, saved at once.
		Assert.Equal(gems + 605, user.GemNum);
		Assert.Equal(gems + 605, Saved(dir).GemNum);
		Assert.False(Scene.UIAnchor.Find("waitingScreen").gameObject.activeSelf);
		EngineHost.RunFrames(40);
		// The toast names only the base 550.
		Assert.Equal("Gems + 550", Toast());

		// Paid, but the consume fails: the item waits for a retry, which consumes it.
		AndroidInAppPurchaseManager.NextPurchasePaid = true;
		// Only the purchase is paid this time, so the consume fails, the gems stay and the slot
		// shows its retry tab.
		ShopInAppItemSlot slot = shop.goldSlot[3];
		slot.ButtonAct();
		EngineHost.RunFrames(2);
		Assert.Equal(gems + 605, user.GemNum);
		Assert.Equal("Product Recieve Failed", AndroidPopUp.shown.Last().title);
		Assert.True(slot.buttonTab.tabs[1].activeSelf);
		AndroidInAppPurchaseManager.NextConsumePaid = true;
		// The retry sends only a consume; 2600 gems plus a 30% bonus of 780 arrive.
		slot.ButtonAct();
		EngineHost.RunFrame();
		Assert.Equal(gems + 605 + 2600 + 780, user.GemNum);
		Assert.True(slot.buttonTab.tabs[0].activeSelf);
		Assert.Equal(new[] { "purchase:gem_pack_02", "consume:gem_pack_02", "purchase:gem_pack_04", "consume:gem_pack_04", "consume:gem_pack_04" },
			AndroidInAppPurchaseManager.Client.requests);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShopOfferWallEndsWithTheFailureToastAndRemovesTheCover()
	{
		Open();
		Scene.Dialogs.Messages();
		// A cover is shown first; after the offer wall request fails, 40 frames later, the cover
		// is gone, the failure toast shows and the gems are unchanged.
		PrefabProvider.Instance.InstancePrefab("cover", null, "UIAnchor").GetComponent<CoverForDelay>().Init("wait");
		int gems = user.GemNum;
		shop.ButtonAct_GotoTapjoy();
		EngineHost.RunFrames(40);
		Assert.Null(UnityEngine.Object.FindObjectOfType<CoverForDelay>());
		Assert.Equal("Request for TAPJOY has failed", Toast());
		Assert.Equal(gems, user.GemNum);
		Assert.Empty(EngineHost.Errors);
	}
}
