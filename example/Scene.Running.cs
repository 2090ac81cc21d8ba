using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Running mode's scene parts: the running background (distance panels with labels, record,
/// goal, pack and multiplier markers, tiles), the running spread's arrow, straight attackers, the
/// running action buttons, the boost shop and the boost badges; and what the GAME_RUNNING states do.
/// </summary>
public static partial class Scene
{
	public static InGameActionRunning RunActions;
	public static BoostBadgeUI BoostBadges;
	public static GameObject RunTarget;

	static Transform Part(string name, Transform parent, float x = 0f)
	{
		Transform t = Make<Transform>(name, null, parent);
		t.localPosition = new Vector3(x, 0f, 0f);
		return t;
	}

	static T[] Parts<T>(string name, Transform parent, int n) where T : Component
	{
		return Enumerable.Range(0, n).Select(i => Make<T>(name + i, null, parent)).ToArray();
	}

	/// <summary>
	/// What the editor gave the prefabs for Running: bg01's playable background gets three distance
	/// panels 20 apart (recycled 60 on when left of -20) with the markers, and three tiles; the
	/// character gets arrow type 4 (the damage boost counts); a straight attacker; badge prefabs for the boosts.
	/// </summary>
	static void RunningParts()
	{
		Transform bg = PrefabProvider.Instance.GetPrefabObject("bg01-playable").transform;
		Make<BackgroundRunningPanelControl>("runPanels", p => {
			p.leftAnchorPos = -20f;
			p.moveOffset = new Vector3(60f, 0f, 0f);
			p.rendersTrans = Enumerable.Range(0, 3).Select(i => Part("panel" + i, p.transform, 20f * i)).ToArray();
			p.panelTextMesh = p.rendersTrans.Select(r => Make<TextMesh>("label", null, r)).ToArray();
			p.graveObj = Part("grave", p.transform);
			p.bestTodayObj = Part("bestToday", p.transform);
			p.bestEverObj = Part("bestEver", p.transform);
			p.goalObj = Part("goal", p.transform);
			p.coinPackObj = Part("coinPack", p.transform);
			p.healthPackObj = Part("healthPack", p.transform);
			p.scoreMultiObj = Part("multi", p.transform);
			p.scoreMultiText = Parts<TextMesh>("multiText", p.scoreMultiObj, 1);
			p.graveCoinObj = Part("graveCoin", p.graveObj).gameObject;
			p.graveCoinText = Parts<TextMesh>("coinText", p.graveCoinObj.transform, 1);
			p.graveHeartObj = Part("graveHeart", p.graveObj).gameObject;
		}, bg);
		Make<BackgroundTileControl>("tiles", t => {
			t.leftAnchorPos = -20f;
			t.moveOffset = new Vector3(60f, 0f, 0f);
			t.rendersTrans = Enumerable.Range(0, 3).Select(i => Part("tile" + i, t.transform, 20f * i)).ToArray();
		}, bg);

		GameObject arrow = Prefab("char01-runArrow", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ArrowControl));
		arrow.GetComponent<Rigidbody2D>().gravityScale = 0f;
		ArrowControl shot = arrow.GetComponent<ArrowControl>();
		shot.damage = 1;
		shot.dmgEffectByBoost = true;
		shot.hitArea = arrow.GetComponent<BoxCollider2D>();
		CharControl archer = PrefabProvider.Instance.GetPrefabObject("char01-playable").GetComponent<CharControl>();
		archer.arrowPrefabs = archer.arrowPrefabs.Concat(new GameObject[] { null, null, null, arrow }).ToArray();

		HpProperty hp = TargetPrefab("runTarget", typeof(MoveStraightAttack));
		RunTarget = hp.gameObject;
		hp.hpText = Make<TextMesh>("hp", null, RunTarget.transform);
		MoveStraightAttack attacker = RunTarget.GetComponent<MoveStraightAttack>();
		attacker.speed = 4f;
		attacker.speedMultiplier = new AnimationCurve(new Keyframe(0f, 1f));
		attacker.ptcPrefab = hp.destroyPtc;

		foreach (BoostStatic b in BoostStatic.dict.Values.Where(b => b != null))
			b.uiBadgePrefab = Prefab(b.id + "-badge");
	}

	/// <summary>A straight attacker of that strength at pos, under the background's target anchor.</summary>
	public static HpProperty RunningTarget(Vector3 pos, int hp)
	{
		RunTarget.GetComponent<HpProperty>().fullHp = hp;
		return PoolManagerUtility.Spawn("", RunTarget, pos, Quaternion.identity, Object.FindObjectOfType<TargetGenerate>().targetAnchor).GetComponent<HpProperty>();
	}

	/// <summary>
	/// A Running stage picked on the stage map (GAME_RUNNING), then what that state does before the
	/// start animation: the stage, the game scene with the running parts, the action buttons, the
	/// boost badges, GameStart. The boost shop comes next, then RunningGo.
	/// </summary>
	public static void RunningStart(int stage)
	{
		DataClass data = DataClass.Instance;
		data.gameData.gameMode = DCGameMode.Running;
		StageSelectUI map = Panel<StageSelectUI>("stageSelect", "UIBackable");
		StageSlotUI slot = Make<StageSlotUI>("slot", s => s.activator = map.gameObject, map.transform);
		slot.stageNum = stage;
		map.SelectSlot(slot);

		data.GameStageSelect();
		RunningParts();
		Game();
		Object.FindObjectOfType<TargetGenerate>().targetPrefab = RunTarget;
		RunActions = Make<InGameActionRunning>("runActions", a => {
			a.activeMarkTab = Make<DCTab>("marks", t => t.tabs = Parts<Transform>("mark", t.transform, 3).Select(m => m.gameObject).ToArray(), a.transform);
			a.shieldCostText = Text(a.transform, "shieldCost");
			a.spreadCostText = Text(a.transform, "spreadCost");
			a.bombSpreadCostText = Text(a.transform, "bombCost");
			a.btnImage = Parts<Image>("btn", a.transform, 3);
			a.fillGaugeImage = Parts<Image>("fill", a.transform, 3);
			a.activeMark = Parts<Transform>("active", a.transform, 3).Select(m => m.gameObject).ToArray();
			a.deactiveColor = Color.black;
			a.activeColor = Color.white;
		}, UIAnchor);
		BoostBadges = Make<BoostBadgeUI>("badges", b => b.badgeAnchor = Parts<Transform>("badge", b.transform, 3), UIAnchor);
		data.GameStart();
	}

	/// <summary>
	/// After the start animation and the boost shop: the boosts applied, the backgrounds at the
	/// start point and moved by a restart boost, the character walking in, the background running.
	/// </summary>
	public static void RunningGo(float speed)
	{
		DataClass.Instance.GameStartBoostAdjust();
		GameControl.Instance.MoveBackgroundAtStartPoint();
		GameControl.Instance.MoveBackgroundByBoost();
		GameControl.Instance.PlayerEnterGame();
		DataClass.Instance.SetBgSpeed(speed);
	}

	/// <summary>The boost shop panel (closed; GameObjectProvider opens it as "boostShop"), its video button hooked.</summary>
	public static BoostShopUI BoostShop()
	{
		return Panel<BoostShopUI>("boostShop", "UIDontBack", s => {
			s.gameMode = DCGameMode.Running;
			s.boostShowcaseAnchor = Part("showcase", s.transform);
			s.boostNameText = Text(s.transform, "name");
			s.boostDescText = Text(s.transform, "desc");
			s.boostCostControl = Make<DCCostControl>("cost", c => c.amountText = Text(c.transform), s.transform);
			s.adBtn = Make<Button>("ad", null, s.transform);
			s.adBtn.onClick.AddListener(s.ButtonAct_AD);
			s.recordTab = Make<DCTab>("records", t => t.tabs = Parts<Transform>("record", t.transform, 4).Select(r => r.gameObject).ToArray(), s.transform);
		});
	}
}
