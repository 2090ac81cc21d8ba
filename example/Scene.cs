using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene's objects the way the editor's scenes and prefabs would hold them: each object
/// is made inactive, given its components and their inspector values, then switched on (Awake,
/// OnEnable). Prefabs live under an inactive holder, so they never wake and only their clones do.
/// The example and the tests share it.
/// </summary>
public static partial class Scene
{
	/// <summary>The folder of the data files (the localization table), beside the program.</summary>
	public static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "data");

	public static GameObject Prefabs;
	public static Transform UIAnchor;

	/// <summary>A new inactive object, optionally under a parent and tagged.</summary>
	public static GameObject New(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>An object with one component whose inspector values the setup fills before it wakes.</summary>
	public static T Make<T>(string name, Action<T> setup = null, Transform parent = null, string tag = null) where T : Component
	{
		GameObject go = New(name, parent, tag);
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>A prefab: an object under the inactive holder, known to PrefabProvider by its name.</summary>
	public static GameObject Prefab(string name, string tag = null, params Type[] components)
	{
		GameObject go = New(name, Prefabs.transform, tag);
		foreach (Type t in components) go.AddComponent(t);
		go.SetActive(true);
		if (PrefabProvider.Instance != null)
			PrefabProvider.Instance.prefabs = PrefabProvider.Instance.prefabs.Concat(new[] { go }).ToArray();
		return go;
	}

	/// <summary>A UI panel under UIAnchor, closed until GameObjectProvider starts it by its name.</summary>
	public static T Panel<T>(string name, string tag, Action<T> setup = null) where T : Component
	{
		GameObject go = New(name, UIAnchor, tag);
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		GameObjectProvider.Instance.objects = GameObjectProvider.Instance.objects.Concat(new[] { go }).ToArray();
		return c;
	}

	public static Text Text(Transform parent, string name = "text")
	{
		return Make<Text>(name, null, parent);
	}

	public static Image Image(Transform parent, string name = "image")
	{
		return Make<Image>(name, null, parent);
	}

	/// <summary>A DCTab of n empty tabs, all hidden.</summary>
	public static DCTab Tabs(Transform parent, int n)
	{
		return Make<DCTab>("tabs", t => t.tabs = Enumerable.Range(0, n).Select(i => New("tab" + i, t.transform)).ToArray(), parent);
	}

	/// <summary>A blank placeholder sprite of that name.</summary>
	public static Sprite Sprite(string name)
	{
		Sprite s = UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	/// <summary>
	/// A fresh engine and the start scene, with the user's files in dataPath: StartFlag first, the
	/// camera and UI anchors, the managers the scripts use as singletons, blank placeholder prefabs,
	/// and the character, background and boost entries.
	/// </summary>
	public static void Start(string dataPath)
	{
		EngineHost.Reset();
		AndroidNativeHost.Reset();
		// What a new process starts with: the scripts' and stand-ins' statics.
		GameControl.pauseDepth = 0;
		GameControl.backupTimeScale = 0;
		GameControl.adPause = false;
		CharStatic.dict = null;
		BackgroundStatic.dict = null;
		BoostStatic.dict = null;
		RewardVideoControl.OnADFinished = default(DCAction<bool>);
		UnityAdsHelper.readyZones.Clear();
		AdColonySupportMgr.ready = false;
		PermissionPlugin.grant = true;
		Localization.language = "english";
		EngineHost.PersistentDataPath = dataPath;
		EngineHost.ResourcesFolder = DataFolder;
		EngineHost.ScreenWidth = 1920;
		EngineHost.ScreenHeight = 1080;

		Make<StartFlag>("StartFlag");
		Make<Camera>("Main Camera", c => { c.orthographicSize = 6f; c.transform.position = new Vector3(6f, 3f, -10f); }, null, "MainCamera");
		RectTransform canvas = Make<RectTransform>("UICanvas", r => r.sizeDelta = new Vector2(1280f, 720f), null, "UICanvas");
		UIAnchor = Make<RectTransform>("UIAnchor", null, canvas, "UIAnchor");
		Make<Transform>("StartScene", null, null, "StartScene");
		Prefabs = New("Prefabs");

		Make<PrefabProvider>("PrefabProvider");
		Make<SpriteProvider>("SpriteProvider", s => s.sprites = new[] { "gem", "arrow", "free", "googleplayicon", "icon-googlePlay", "icon-arrowFull" }.Select(Sprite).ToArray());
		Make<GameObjectProvider>("GameObjectProvider");
		foreach (string ptc in new[] { "ptc-recover", "ptc-explo", "ptc-shieldExplo", "ptc-bombSpreadArray", "transition" })
			Prefab(ptc);
		Prefab("tadaEffect", null, typeof(RectTransform), typeof(Image));
		Prefab("pause", "UIInstance", typeof(DlgButtonUI));
		Prefab("pauseInGame", "UIInstance", typeof(DlgButtonUI));
		GameObject dlg = Prefab("dlg", "UIInstance", typeof(Dialogue));
		Dialogue d = dlg.GetComponent<Dialogue>();
		d.titleText = Text(dlg.transform, "title");
		d.messageText = Text(dlg.transform, "message");
		d.yesBtn = Make<Button>("yes", null, dlg.transform).gameObject;
		d.yesText = Text(d.yesBtn.transform);
		d.noBtn = Make<Button>("no", null, dlg.transform).gameObject;
		d.noText = Text(d.noBtn.transform);
		d.iconImage = Image(dlg.transform, "icon");
		d.autoText = Text(New("auto", dlg.transform).transform);
		GameObject coin = Prefab("coinPop-prefab", null, typeof(CoinProperty), typeof(CircleCollider2D), typeof(CoinControl));
		coin.GetComponent<CoinProperty>().coinNum = 1;
		coin.GetComponent<CircleCollider2D>().radius = 0.3f;

		Make<AppData>("AppData");
		Make<NTPTime>("NTPTime");
		Make<DCAchievementManager>("DCAchievementManager");
		Make<DataClass>("DataClass");
		GameObject control = New("GameControl");
		PlayMakerFSM fsm = control.AddComponent<PlayMakerFSM>();
		control.AddComponent<GameControl>().fsm = fsm;
		control.SetActive(true);
		Make<ArrowSupplyTimer>("ArrowSupplyTimer");
		Make<ScoreUpload>("ScoreUpload");
		Make<SocialManager>("SocialManager");
		GameObject message = Prefab("simpleMsg", null, typeof(MsgSimpleText));
		message.GetComponent<MsgSimpleText>().msgText = Text(message.transform);
		GameObject image = Prefab("imgMsg", null, typeof(ImgMsgText));
		image.GetComponent<ImgMsgText>().img = Image(image.transform);
		image.GetComponent<ImgMsgText>().msgText = Text(image.transform);
		Make<ToasterMessage>("ToasterMessage", t => {
			t.storeAnchor = New("store", t.transform).transform;
			t.displayAnchor = Make<Transform>("display", null, t.transform);
			t.simpleMsgObj = message;
			t.imgMsgObj = image;
			t.anim = t.gameObject.AddComponent<Animator>();
		}, UIAnchor);

		Char("char01", new DCCost(DCCostType.free));
		Char("char02", new DCCost(DCCostType.gem, 300));
		Background("bg01", new DCCost(DCCostType.free));
		Background("bg02", new DCCost(DCCostType.gem, 200));
		Boost("boostHeart", BoostOption.Option.HeartPlus, 1, true, true);
		Boost("boostDamage", BoostOption.Option.ArrowDamage, 2, true, true);
		Boost("boostCoin", BoostOption.Option.StartCoin, 300, true, false);
	}

	/// <summary>A character entry with its playable prefab: the archer, its arrow and a target to shoot.</summary>
	public static CharStatic Char(string id, DCCost cost)
	{
		GameObject arrow = Prefab(id + "-arrow", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ArrowControl));
		arrow.GetComponent<Rigidbody2D>().gravityScale = 0f;
		arrow.GetComponent<ArrowControl>().damage = 1;
		arrow.GetComponent<ArrowControl>().hitArea = arrow.GetComponent<BoxCollider2D>();
		arrow.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
		GameObject playable = Prefab(id + "-playable", "Char", typeof(Animator), typeof(BoxCollider2D), typeof(CharControl));
		playable.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 1f);
		playable.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		playable.GetComponent<CharControl>().arrowPrefabs = new[] { arrow };
		return Make<CharStatic>(id, c => {
			c.id = id;
			c.charName = id;
			c.hireCost = cost;
			c.playablePrefab = playable;
			c.showcasePrefab = c.uiShowcasePrefab = c.headPrefab = Prefab(id + "-showcase");
		});
	}

	/// <summary>A background entry whose playable prefab moves a step per shot and carries the distance flag.</summary>
	public static BackgroundStatic Background(string id, DCCost cost)
	{
		GameObject playable = Prefab(id + "-playable", null, typeof(BackgroundMove));
		playable.GetComponent<BackgroundMove>().move = new Vector3(-2f, 0f, 0f);
		Make<DistFlagControl>("distFlag", null, playable.transform);
		Make<Transform>("targets", null, playable.transform);
		return Make<BackgroundStatic>(id, b => {
			b.id = id;
			b.bgName = id;
			b.buyCost = cost;
			b.playablePrefab = playable;
			b.showcasePrefab = Prefab(id + "-showcase");
		});
	}

	public static BoostStatic Boost(string id, BoostOption.Option option, float value, bool normal, bool running)
	{
		return Make<BoostStatic>(id, b => {
			b.id = id;
			b.boostName = id;
			b.option = new BoostOption { option = option, opValue = value };
			b.buyCost = new DCCost(DCCostType.gem, 50);
			b.isNormal = normal;
			b.isRunning = running;
		});
	}

	/// <summary>
	/// The game scene's objects, once the mode and stage are chosen: the character anchor with the
	/// selected character, the selected background, the target spawner over the background's target
	/// anchor and the arrow gauge.
	/// </summary>
	public static void Game()
	{
		Transform charAnchor = Make<Transform>("CharAnchor", null, null, "CharAnchor");
		Make<CharPlayerable>("CharPlayerable", c => c.anchor = c.transform, charAnchor);
		BackgroundPlayable bg = Make<BackgroundPlayable>("Background", b => b.targetAnchor = Make<Transform>("bgAnchor", null, b.transform));

		HpProperty hp = TargetPrefab("target", typeof(DCHoverMove), typeof(MoveAttacker));
		GameObject target = hp.gameObject;
		MoveAttacker attacker = target.GetComponent<MoveAttacker>();
		attacker.speed = 6f;
		attacker.speedMultiplier = new AnimationCurve(new Keyframe(0f, 1f));
		attacker.ptcPrefab = hp.destroyPtc;
		Make<TargetGenerate>("TargetGenerate", t => {
			t.area = t.gameObject.AddComponent<BoxCollider2D>();
			t.area.offset = new Vector2(14f, 3f);
			t.area.size = new Vector2(4f, 4f);
			t.area.enabled = false;
			t.targetPrefab = target;
			t.targetAnchor = bg.targetAnchor.GetChild(0).Find("targets");
			t.spawnCurve = new AnimationCurve(new Keyframe(0f, 2f));
			t.startDelay = 1f;
		});
		Make<ArrowGaugeUI>("ArrowGauge", g => {
			g.arrowGauge = new Image[3];
			g.arrowActiveGauge = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				g.arrowGauge[i] = Image(g.transform, "gauge" + i);
				g.arrowActiveGauge[i] = Make<Transform>("full" + i, null, g.transform).gameObject;
			}
			g.arrowPopEffect = Make<Transform>("pop", null, g.transform).gameObject;
		}, UIAnchor);
	}

	/// <summary>A target prefab of one hit point worth one coin, with its movers.</summary>
	public static HpProperty TargetPrefab(string name, params Type[] movers)
	{
		GameObject target = Prefab(name, "Target", new[] { typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(HpProperty) }.Concat(movers).ToArray());
		HpProperty hp = target.GetComponent<HpProperty>();
		hp.fullHp = 1;
		hp.rewardNum = 1;
		hp.render = target.GetComponent<SpriteRenderer>();
		hp.coinPrefab = PrefabProvider.Instance.GetPrefabObject("coinPop-prefab");
		hp.destroyPtc = PrefabProvider.Instance.GetPrefabObject("ptc-explo");
		return hp;
	}

	/// <summary>
	/// The player's shot as the host's touch input: press, drag back away from the target, release,
	/// one frame each.
	/// </summary>
	public static void Shoot(Vector3 from, Vector3 at)
	{
		Camera cam = Camera.main;
		Vector3 press = new Vector3(2f, 3f, 0f);
		Vector3 release = press - (at - from).normalized * 3f;
		Touch(cam.WorldToScreenPoint(press), TouchPhase.Began);
		Touch(cam.WorldToScreenPoint(release), TouchPhase.Moved);
		Touch(cam.WorldToScreenPoint(release), TouchPhase.Ended);
		EngineHost.ClearTouches();
	}

	static void Touch(Vector3 screen, TouchPhase phase)
	{
		EngineHost.SetTouches(new Touch { position = screen, phase = phase });
		EngineHost.RunFrame();
	}
}
