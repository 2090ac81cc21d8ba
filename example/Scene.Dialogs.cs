using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	/// <summary>
	/// The shop, option and dialog panels and prefabs as the editor held them; each builder adds its
	/// own parts to the start scene of Scene.Start.
	/// </summary>
	public static class Dialogs
	{
		/// <summary>
		/// The gem shop panel "creditBuy" (UIOverlap) with a slot per AppData item, the billing
		/// manager and the waiting screens.
		/// </summary>
		public static CreditBuy Shop()
		{
			Make<BillingManager>("BillingManager");
			Panel<RectTransform>("waitingScreen", "UIDontBack");
			Prefab("waitingMsg");
			return Panel<CreditBuy>("creditBuy", "UIOverlap", c => {
				c.freeBtn = Make<Button>("free", null, c.transform);
				c.goldSlot = AppData.Instance.inAppItemData.Select((d, i) => Make<ShopInAppItemSlot>("slot" + i, s => {
					s.activator = c.gameObject;
					s.itemName = Text(s.transform, "name");
					s.bonusName = Text(s.transform, "bonus");
					s.buyBtnName = Text(s.transform, "price");
					s.itemNameFormat = "{0:N0}";
					s.buttonTab = Tabs(s.transform, 2);
				}, c.transform)).ToArray();
			});
		}

		/// <summary>The option panel "option" (UIBackable) and the music player.</summary>
		public static OptionUI Options()
		{
			GameObject music = New("Music");
			music.AddComponent<AudioSource>();
			music.AddComponent<MusicManager>();
			music.SetActive(true);
			return Panel<OptionUI>("option", "UIBackable", o => {
				o.langaugeNameText = Text(o.transform);
				o.soundStateTab = Tabs(o.transform, 2);
				o.musicStateTab = Tabs(o.transform, 2);
				o.lanOption = New("lanOption", o.transform);
			});
		}

		/// <summary>The arrow supply prefab that the "dlg" dialog's buy opens.</summary>
		public static void ArrowSupply()
		{
			Prefab("arrowSupply", "UIBackable");
		}

		/// <summary>
		/// The cover prefab "cover" and a town level-up message.
		/// </summary>
		public static MsgTownLvUp Messages()
		{
			GameObject cover = Prefab("cover", "UIDontBack", typeof(CoverForDelay));
			cover.GetComponent<CoverForDelay>().msgText = Text(cover.transform);
			return Make<MsgTownLvUp>("townLvUp", m => {
				m.nameTab = Tabs(m.transform, 3);
				m.imageTab = Tabs(m.transform, 3);
				m.levelupText = Text(m.transform);
			});
		}

		/// <summary>The gift panel "gift" (UIDontBack) and the ad manager its OK asks.</summary>
		public static GiftUI Gift()
		{
			Make<AdManager>("AdManager");
			return Panel<GiftUI>("gift", "UIDontBack", g => {
				g.displayTab = Tabs(g.transform, 2);
				g.giftGemText = Text(g.transform);
			});
		}

		public static HelpPage Help(int pages)
		{
			return Panel<HelpPage>("help", "UIBackable", h => {
				h.pageAnim = h.gameObject.AddComponent<Animator>();
				h.pageTab = Tabs(h.transform, pages);
				h.pageText = Text(h.transform);
			});
		}

		/// <summary>A button that sends eventName to the main state machine.</summary>
		public static Button ToMain(string eventName)
		{
			GameObject go = New("toMain", UIAnchor);
			Button b = go.AddComponent<Button>();
			go.AddComponent<ButtonToMainEvent>().eventName = eventName;
			go.SetActive(true);
			return b;
		}
	}
}
