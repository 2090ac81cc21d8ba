using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's and the ranking's scene parts, as the editor would have built them.
/// </summary>
public static partial class Scene
{
	/// <summary>
	/// The in-game HUD panel "hud" (closed until started): coins, hearts with the retry heart, the
	/// earned gems, the distance and the stage with their formats, the gem counter, the arrows and
	/// the time left to the daily reset with its gauge.
	/// </summary>
	public static GameObject Hud()
	{
		Transform hud = Panel<RectTransform>("hud", null).transform;
		Make<CoinUI>("coin", c => c.coinText = Text(c.transform), hud);
		Make<HeartLifeUI>("heart", h => {
			h.heartText = Text(h.transform);
			h.retryHeart = Make<Image>("retry", null, h.transform).gameObject;
		}, hud);
		Make<EarnedGemUI>("earnedGem", e => { e.gemText = Text(e.transform); e.format = "+{0}"; }, hud);
		Make<GameDistUI>("dist", d => { d.distanceText = Text(d.transform); d.distanceFormat = "{0}.{1:0}m"; }, hud);
		Make<GameStageUI>("stage", s => { s.stageText = Text(s.transform); s.formatString = "STAGE {0}"; }, hud);
		Make<GemUI>("gem", g => g.gemCounting = Make<Text>("count", t => t.gameObject.AddComponent<DCNumberCounting>(), g.transform).GetComponent<DCNumberCounting>(), hud);
		Make<ArrowUI>("arrow", a => a.arrowText = Text(a.transform), hud);
		Make<LeftTimeToPDTUI>("leftTime", l => {
			l.leftTimeText = Text(l.transform);
			l.leftTimeGauge = Image(l.transform, "gauge").transform;
			l.updateInterval = 1f;
		}, hud);
		return hud.gameObject;
	}

	/// <summary>A cost label: the amount text and the currency icon, shortened past 9999.</summary>
	public static DCCostControl CostLabel()
	{
		return Make<DCCostControl>("cost", c => {
			c.amountText = Text(c.transform);
			c.costType = Image(c.transform, "icon");
			c.shortingLimit = 9999;
		}, UIAnchor);
	}

	/// <summary>
	/// The ranking's two panels: "rankFoldout" (folded, opens on an upward swipe) and "rankFoldin"
	/// (unfolded, folds on a downward swipe), each swapping itself for the other.
	/// </summary>
	public static void RankPanels()
	{
		foreach (string name in new[] { "rankFoldout", "rankFoldin" })
			Panel<RankFoldControl>(name, "UIBackable", r => { r.parentObj = r.gameObject; r.fold = name == "rankFoldout"; });
	}

	/// <summary>The "clickPoint" prefab the archer shows on a press: a direction mark to turn and stretch.</summary>
	public static GameObject ClickPointPrefab()
	{
		GameObject go = Prefab("clickPoint", null, typeof(ClickPoint));
		go.GetComponent<ClickPoint>().dirMark = Make<Transform>("dirMark", null, go.transform);
		return go;
	}
}
