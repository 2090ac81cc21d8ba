/*
 * Builds the menu screens' parts on top of the scene from Scene.Start, which must have run first:
 * it relies on UIAnchor, the prefab holder, PrefabProvider, GameObjectProvider and the character
 * and background entries. Menus loads the data, then fills in each entry's showcase prefabs. It
 * registers the "arrowSupply" prefab and builds four panels that stay closed until
 * GameObjectProvider opens them by name. Last come the title widgets, which wake at once.
 * MenuStage and MenuSlots give both stage maps the same layout, and MenuCost makes the cost
 * labels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The menu screens' parts: the title screen's widgets, the stage, character and background select
/// panels, and the prefabs they open (the "arrowSupply" panel).
/// </summary>
public static partial class Scene
{
	/// <summary>
	/// Returned by Menus so callers can reach each built widget. Only the title widgets are active;
	/// stage, stageInGame, charSelect and bgSelect are closed panels.
	/// </summary>
	public class MenuParts
	{
		public StartGameUI start;
		public SelectGameUI select;
		public CharShowcase charShowcase;
		public CharNameUI charName;
		public CharSelectBtn charBtn;
		public BackgroundShowcase bgShowcase;
		public ArrowUI arrow;
		public ArrowSlotUI arrowSlot;
		public ArrowSupplyTimerGauge gauge;
		public StageSelectUI stage;
		public StageSelectInGameUI stageInGame;
		public CharSelectUI charSelect;
		public BGSelectorUI bgSelect;
	}

	/// <summary>
	/// After Start: the data loaded (DataInit), the entries' showcases given the parts the editor
	/// gave them, the menu prefabs and panels, and the title screen's widgets (active).
	/// </summary>
	public static MenuParts Menus()
	{
		DataClass.Instance.DataInit();
		// In Char the showcase, UI showcase and head prefab are one object, so this Image reaches
		// all three. These prefabs sit under the inactive holder, so they don't wake; only their
		// clones do.
		foreach (CharStatic c in CharStatic.list) {
			c.uiShowcasePrefab.AddComponent<Image>();
			c.uiShowcasePrefab.AddComponent<SetImageMaterial>();
		}
		foreach (BackgroundStatic b in BackgroundStatic.list) {
			SpriteRenderer sr = b.showcasePrefab.AddComponent<SpriteRenderer>();
			sr.sharedMaterial = new Material((Shader)null);
			// The animation's renders array holds the single renderer added above, and deactiveMat
			// holds one shaderless material.
			SpriteGroupRenderAnim anim = b.showcasePrefab.AddComponent<SpriteGroupRenderAnim>();
			anim.renders = new[] { sr };
			anim.deactiveMat = new[] { new Material((Shader)null) };
		}

		// Tagged "UIInstance", unlike the panels below. Its cost label and ad button are built as
		// children of the prefab.
		GameObject supply = Prefab("arrowSupply", "UIInstance", typeof(ArrowSupplyUI));
		ArrowSupplyUI s = supply.GetComponent<ArrowSupplyUI>();
		s.arrowSprite = Sprite("arrow");
		s.arrowFullSprite = Sprite("icon-arrowFull");
		s.arrowOneCost = MenuCost(supply.transform);
		s.adBtn = Make<Button>("ad", null, supply.transform);

		MenuParts m = new MenuParts();
		// Two stage maps share one layout: stageSelect can be backed out of (UIBackable), while
		// stageSelectInGame is tagged UIDontBack.
		m.stage = MenuStage<StageSelectUI>("stageSelect", "UIBackable");
		m.stageInGame = MenuStage<StageSelectInGameUI>("stageSelectInGame", "UIDontBack");
		m.charSelect = Panel<CharSelectUI>("charSelect", "UIBackable", c => {
			c.selectTab = Tabs(c.transform, 2);
			c.buttonTab = Tabs(c.transform, 2);
			c.hireCostControl = MenuCost(c.transform);
			c.nameText = Text(c.transform);
			c.selectorAnimator = c.gameObject.AddComponent<Animator>();
			c.deactiveMat = new Material((Shader)null);
			c.scrollRect = Make<ScrollRect>("scroll", r => {
				r.content = Make<RectTransform>("content", null, r.transform);
				r.gameObject.AddComponent<HorizontalScrollSnap>();
			}, c.transform);
			// Three slots in the scroll content at x = 220·i + 110, so 110, 330 and 550. Each slot
			// has an "anchor" child, and charTransAnchor keeps those anchors.
			c.charTransAnchor = Enumerable.Range(0, 3).Select(i => {
				RectTransform slot = Make<RectTransform>("slot" + i, t => t.localPosition = new Vector3(220f * i + 110f, 0f, 0f), c.scrollRect.content);
				return Make<Transform>("anchor", null, slot);
			}).ToArray();
		});
		m.bgSelect = Panel<BGSelectorUI>("bgSelect", "UIBackable", b => {
			b.btnSelect = Tabs(b.transform, 2);
			b.bgNameText = Text(b.transform);
			b.bgCostControl = MenuCost(b.transform);
		});

		// Unlike the panels, the title is made active and tagged UIBase, so the widgets below wake
		// as soon as each is made.
		Transform title = Make<RectTransform>("title", null, UIAnchor, "UIBase");
		m.start = Make<StartGameUI>("start", null, title);
		m.select = Make<SelectGameUI>("select", null, title);
		m.charShowcase = Make<CharShowcase>("charShowcase", c => c.anchor = c.transform, title);
		m.charName = Make<CharNameUI>("charName", c => c.nameText = Text(c.transform), title);
		m.charBtn = Make<CharSelectBtn>("charBtn", null, title);
		m.bgShowcase = Make<BackgroundShowcase>("bgShowcase", b => b.targetAnchor = b.transform, title);
		m.arrow = Make<ArrowUI>("arrow", a => a.arrowText = Text(a.transform), title);
		m.arrowSlot = Make<ArrowSlotUI>("arrowSlot", a => { a.heartNumText = Text(a.transform); a.updateInterval = 1f; }, title);
		m.gauge = Make<ArrowSupplyTimerGauge>("gauge", g => g.leftTimeText = Text(g.transform), title);
		return m;
	}

	/// <summary>
	/// Unlike CostLabel, this sets no shortingLimit, and the icon keeps the default name "image".
	/// </summary>
	static DCCostControl MenuCost(Transform parent)
	{
		return Make<DCCostControl>("cost", c => { c.amountText = Text(c.transform); c.costType = Image(c.transform); }, parent);
	}

	/// <summary>A stage map panel: two page sets of five slots, their lines, the page links and buttons.</summary>
	static T MenuStage<T>(string name, string tag) where T : StageSelectUI
	{
		// Generic so that StageSelectInGameUI gets the same fields filled as StageSelectUI.
		return Panel<T>(name, tag, p => {
			p.pageText = Text(p.transform);
			p.prevButtonObj = Make<Button>("prev", null, p.transform);
			p.nextButtonObj = Make<Button>("next", null, p.transform);
			p.nextLinkObj = new[] { New("link0", p.transform), New("link1", p.transform) };
			p.pageOddAnchor = Make<RectTransform>("odd", null, p.transform);
			p.pageEvenAnchor = Make<RectTransform>("even", null, p.transform);
			// Each page anchor gets five slots and five lines, all the lines named "line".
			p.slotsOdd = MenuSlots(p, p.pageOddAnchor);
			p.slotsEven = MenuSlots(p, p.pageEvenAnchor);
			p.slotOddLine = Enumerable.Range(0, 5).Select(i => Make<RectTransform>("line", null, p.pageOddAnchor)).ToArray();
			p.slotEvenLine = Enumerable.Range(0, 5).Select(i => Make<RectTransform>("line", null, p.pageEvenAnchor)).ToArray();
		});
	}

	static StageSlotUI[] MenuSlots(StageSelectUI p, Transform page)
	{
		return Enumerable.Range(0, 5).Select(i => {
			// The slot object is built inactive under its own "pos" holder. Its components and
			// fields are set before the SetActive below, so Awake sees them filled.
			GameObject go = New("slot" + i, Make<RectTransform>("pos" + i, null, page));
			go.AddComponent<Animator>();
			StageSlotUI s = go.AddComponent<StageSlotUI>();
			s.activator = p.gameObject;
			s.stageNumText = Text(go.transform);
			s.stageNumText.gameObject.AddComponent<Shadow>();
			s.prevLinkObj = New("prevLink", go.transform);
			s.slotImage = Image(go.transform);
			// The sprites, text colours and shadow colours are each given as two entries in the
			// same order.
			s.slotSprite = new[] { Sprite("slotNormal"), Sprite("slotRunning") };
			s.textColor = new[] { Color.white, new Color(0, 1, 1) };
			s.shadowColor = new[] { Color.black, new Color(0, 0, 1) };
			go.SetActive(true);
			return s;
		}).ToArray();
	}
}
