using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Normal round's parts beyond Game(), as the editor would have built them: the distance
/// markers, the distance gauge and label, the special arrow picker, the shortage dialog, and the
/// targets, arrows and spawners the round's rules are tried with.
/// </summary>
public static partial class Scene
{
	public static BackgroundPanelControl Markers;
	public static DistGaugeUI Gauge;
	public static GameDistUI DistLabel;
	public static InGameAction Picker;

	/// <summary>
	/// The game screen's parts built once the stage is chosen: the markers and a distance panel on
	/// the background, the distance gauge and label, the arrow picker and the shortage dialog.
	/// </summary>
	public static void NormalHud()
	{
		Markers = Make<BackgroundPanelControl>("markers", m => {
			Transform t = m.transform;
			m.graveObj = Make<Transform>("grave", null, t);
			m.bestTodayObj = Make<Transform>("bestToday", null, t);
			m.bestEverObj = Make<Transform>("bestEver", null, t);
			m.scoreMultiObj = Make<Transform>("scoreMulti", null, t);
			m.scoreMultiText = new[] { Make<TextMesh>("multiText", null, t) };
			m.goalObj = Make<Transform>("goal", null, t);
			m.graveCoinObj = Make<Transform>("graveCoin", null, t).gameObject;
			m.graveCoinText = new[] { Make<TextMesh>("graveCoinText", null, t) };
			m.graveHeartObj = Make<Transform>("graveHeart", null, t).gameObject;
			m.coinPackObj = Make<Transform>("coinPack", null, t);
			m.healthPackObj = Make<Transform>("healthPack", null, t);
			m.rendersTrans = new[] { Make<Transform>("panel", null, t) };
			m.panelTextMesh = new[] { Make<TextMesh>("panelText", null, m.rendersTrans[0]) };
			m.leftAnchorPos = -5f;
			m.moveOffset = new Vector3(40f, 0f, 0f);
		}, Object.FindObjectOfType<BackgroundMove>().transform);
		Gauge = Make<DistGaugeUI>("distGauge", g => {
			g.endPos = new Vector3(100f, 0f, 0f);
			g.gravePointAnchor = Make<RectTransform>("grave", null, g.transform);
			g.bestPointAnchor = Make<RectTransform>("best", null, g.transform);
			g.playerHeadAnchor = Make<Transform>("head", null, g.transform);
			g.playerHeadShowcaseAnchor = Make<Transform>("headShowcase", null, g.transform);
			g.startText = Text(g.transform, "start");
			g.goalText = Text(g.transform, "goal");
		}, UIAnchor);
		DistLabel = Make<GameDistUI>("distLabel", l => { l.distanceText = Text(l.transform); l.distanceFormat = "{0}.{1:0}m"; }, UIAnchor);
		Picker = Make<InGameAction>("arrowPicker", p => {
			Transform t = p.transform;
			p.activeMarkTab = Make<DCTab>("tab", null, t);
			p.activeMarkTab.tabs = new GameObject[3];
			p.fillGaugeImage = new Image[3];
			p.activeMark = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				p.activeMarkTab.tabs[i] = Make<Transform>("selected" + i, null, t).gameObject;
				p.fillGaugeImage[i] = Image(t, "fill" + i);
				p.activeMark[i] = Make<Transform>("active" + i, null, t).gameObject;
			}
			p.powerArrowCostText = Text(t, "power");
			p.spreadArrowCostText = Text(t, "spread");
			p.bombArrowCostTexte = Text(t, "bomb");
		}, UIAnchor);
	}


	/// <summary>A bought boost (kept out of the shop's lists: it never wakes).</summary>
	public static BoostStatic BoughtBoost(BoostOption.Option option, float value)
	{
		BoostStatic b = New("boost").AddComponent<BoostStatic>();
		b.option = new BoostOption { option = option, opValue = value };
		return b;
	}

	/// <summary>A live target from the game's target prefab at pos, as a spawner places one.</summary>
	public static HpProperty Target(Vector3 pos, int hp = 1, float bombRange = 0f, int bombDamage = 0)
	{
		Transform t = PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("target"), pos, Quaternion.identity, null);
		t.tag = "Target";
		if (bombRange > 0f) {
			BombProperty b = t.gameObject.AddComponent<BombProperty>();
			b.splashRange = bombRange;
			b.splashDamage = bombDamage;
		}
		HpProperty h = t.GetComponent<HpProperty>();
		if (h.fullHp != hp) {
			// Another strength: set as the inspector would, then woken again.
			h.fullHp = hp;
			t.gameObject.SetActive(false);
			t.gameObject.SetActive(true);
		}
		return h;
	}

	/// <summary>The character's arrow of that type: a bomb arrow splashing range around its first hit.</summary>
	public static void BombArrow(CharControl archer, float range)
	{
		GameObject plain = archer.arrowPrefabs[0];
		GameObject bomb = Prefab("bomb-arrow", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ArrowControl));
		bomb.GetComponent<Rigidbody2D>().gravityScale = 0f;
		bomb.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
		ArrowControl a = bomb.GetComponent<ArrowControl>();
		a.damage = 1;
		a.bombSplashRange = range;
		a.hitArea = bomb.GetComponent<BoxCollider2D>();
		archer.arrowPrefabs = new[] { plain, plain, plain, bomb };
	}

	/// <summary>
	/// The stepping spawners, each over its own anchor: one spawning two targets every 5 m, one
	/// placing targets on four points (one spawn per point, a blank step between points, from 4 m
	/// on) every 2 m; and the first spawner's area growing in height with the distance.
	/// </summary>
	public static void StepSpawners(out Transform stepAnchor, out Transform posAnchor, out BoxCollider2D area)
	{
		GameObject target = PrefabProvider.Instance.GetPrefabObject("target");
		Transform sa = stepAnchor = Make<Transform>("stepTargets").transform;
		Transform pa = posAnchor = Make<Transform>("posTargets").transform;
		TargetGenerate gen = Object.FindObjectOfType<TargetGenerate>();
		area = gen.area;
		Make<TargetGenerateStep>("stepGen", g => {
			g.area = gen.area;
			g.targetPrefab = target;
			g.targetAnchor = sa;
			g.spawnCurve = new AnimationCurve(new Keyframe(0f, 2f));
			g.stepSpeed = new AnimationCurve(new Keyframe(0f, 5f));
		});
		Make<TargetGenerateStepPos>("posGen", g => {
			g.area = new Transform[4];
			for (int i = 0; i < 4; i++) g.area[i] = Make<Transform>("point" + i, p => p.position = new Vector3(10f + i, 2f, 0f));
			g.areaRangeCurve = new AnimationCurve(new Keyframe(0f, 4f));
			g.targetPrefab = target;
			g.targetAnchor = pa;
			g.repeatSize = 1;
			g.blankSize = 1;
			g.stepSpeed = new AnimationCurve(new Keyframe(0f, 2f));
			g.startDist = 4;
		});
		Make<TargetAreaSize>("areaSize", a => { a.area = gen.area; a.areaYSize = new AnimationCurve(new Keyframe(0f, 2f), new Keyframe(100f, 6f)); });
	}

	/// <summary>An attacker of that kind (MoveCannonAttack, MoveStraightAttack) spawned at pos; it flies in a second.</summary>
	public static Transform Attacker<T>(Vector3 pos) where T : Component
	{
		GameObject prefab = PrefabProvider.Instance.GetPrefabObject(typeof(T).Name) ?? Prefab(typeof(T).Name, "Target", typeof(T));
		return PoolManagerUtility.Spawn("", prefab, pos, Quaternion.identity, null);
	}
}
