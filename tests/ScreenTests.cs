/*
 * Checks the screen-driven helpers against the screen that Scene.Start sets up, where the camera
 * centre (6, 3) sits at pixel (960, 540), so the pixel figures in the asserts turn into world
 * units by that rule. Each test starts a fresh scene in its own temporary directory and builds
 * components with Scene.Make. It then changes the screen size, the touches or the time through
 * EngineHost and steps frames with RunFrame, so that Update-driven components react before the
 * asserts. Most tests end by checking that EngineHost logged no errors during the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene.Start's screen: 1920 x 1080, the main camera orthographic 6 at (6, 3): 90 pixels a unit.
public class ScreenTests : IDisposable
{
	/// <summary>
	/// A new directory under the system temp path for each test instance; Dispose deletes it with
	/// everything inside.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid().ToString("N"));

	public void Dispose()
	{
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	/// <summary>
	/// Compares each component to the given number of decimal places, since positions derived
	/// through the camera carry float rounding.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, int digits = 3)
	{
		Assert.Equal(expected.x, actual.x, digits);
		Assert.Equal(expected.y, actual.y, digits);
		Assert.Equal(expected.z, actual.z, digits);
	}

	/// <summary>
	/// Replaces the host's touches with a single one at pixel (x, y); the default Moved phase
	/// stands for a held drag.
	/// </summary>
	static void Touch(float x, float y, TouchPhase phase = TouchPhase.Moved)
	{
		EngineHost.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
	}

	[Fact]
	public void CameraSizeAndBackdropPlaneFollowTheScreenSize()
	{
		Scene.Start(dir);
		Camera cam = Camera.main;
		MainCamSize size = Scene.Make<MainCamSize>("camSize", m => m.cam = cam);
		// The expression checked after the switch to portrait gives 1080 / 96 × 2 / 3 = 7.5 with
		// the landscape height in it, which matches this first size.
		Assert.Equal(7.5f, cam.orthographicSize, 4);
		PlaneFitToScreen plane = Scene.Make<PlaneFitToScreen>("plane", p => p.defaultScale = new Vector3(4f, 3f, 1f));
		// One frame lets the plane refit: x becomes 3 × 1920 / 1080 ≈ 5.333 while y stays 3.
		EngineHost.RunFrame();
		// Wider than the plane's 4:3: it keeps its height and widens.
		Near(new Vector3(3f * 1920f / 1080f, 3f, 0f), plane.transform.localScale);

		// The portrait size takes effect at the next frame; the plane then keeps x = 4 and grows
		// to 4 × 1920 / 1080 ≈ 7.111.
		EngineHost.ScreenWidth = 1080;
		EngineHost.ScreenHeight = 1920;
		EngineHost.RunFrame();
		// Taller: it keeps its width and grows taller; the camera follows only when asked every frame.
		Near(new Vector3(4f, 4f * 1920f / 1080f, 0f), plane.transform.localScale);
		// Without everyFrame the camera keeps the size it got when made, even though the screen
		// changed.
		Assert.Equal(7.5f, cam.orthographicSize, 4);
		size.everyFrame = true;
		EngineHost.RunFrame();
		// With everyFrame on, the next frame recomputes the size from the new height: 1920 / 96 ×
		// 2 / 3 ≈ 13.333.
		Assert.Equal(1920f / 96f * 2f / 3f, cam.orthographicSize, 4);
	}

	[Fact]
	public void ScreenPlacementPutsObjectsAtTheNineAnchorsInsetByThePixelOffsets()
	{
		Scene.Start(dir);
		Camera cam = Camera.main;
		Transform badge = Scene.Make<Transform>("badge");
		badge.position = new Vector3(0f, 0f, 2f);
		// Expected pixels for offset (40, 30): columns 0 + 40, 960 + 40 and 1920 − 40; rows 1080 −
		// 30, 540 − 30 and 0 + 30. The offset pushes the centre column right and the middle row
		// down.
		float[] xs = { 40f, 1000f, 1880f }, ys = { 1050f, 510f, 30f };
		// ScreenPosition values 0 to 8 run row by row from the top-left, so i % 3 picks the column
		// and i / 3 the row.
		for (int i = 0; i < 9; i++) {
			badge.ScreenPlacement((ScreenPosition)i, new Vector2(40f, 30f));
			Vector3 screen = cam.WorldToScreenPoint(badge.position);
			Assert.Equal(xs[i % 3], screen.x, 2);
			Assert.Equal(ys[i / 3], screen.y, 2);
			// Placement moves only x and y; the depth of 2 set before the loop is kept.
			Assert.Equal(2f, badge.position.z, 4);
		}
		// The GameObject overload with no offset puts Middle exactly at the camera centre (6, 3).
		badge.gameObject.ScreenPlacement(ScreenPosition.Middle);
		Near(new Vector3(6f, 3f, 2f), badge.position);
	}

	[Fact]
	public void XScaleModifayerScalesToItsShareOfTheScreenWidth()
	{
		Scene.Start(dir);
		// A 2 x 1 unit box: 180 pixels wide at scale 1.
		Func<bool, bool, XScaleModifayer> bar = (downOnly, startOnly) => Scene.Make<XScaleModifayer>("bar", x => {
			// The collider gives the bounds that the width helper measures, read here in pixels: 2
			// units are 180 pixels at scale 1.
			x.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
			x.scaleDownOnly = downOnly;
			x.calulateStartOnly = startOnly;
		});
		Func<XScaleModifayer, float> width = x => PreviewScreenUtil.getObjectBounds(x.gameObject).width;
		// The bars differ only in their flags, and Make already applies the start fit: 180 pixels
		// grow to 192 for free and once, while small may only shrink and stays at 180.
		XScaleModifayer free = bar(false, false), small = bar(true, false), once = bar(false, true);
		Assert.Equal(192f, width(free), 2);
		// The fit scales y by the same factor as x, 192 / 180 ≈ 1.0667.
		Assert.Equal(192f / 180f, free.transform.localScale.y, 4);
		Assert.Equal(180f, width(small), 2);
		Assert.Equal(192f, width(once), 2);

		// With XMaxSize at 5 the target after a frame is 96 pixels: free and small both shrink to
		// it, and once keeps its start width of 192.
		free.XMaxSize = small.XMaxSize = once.XMaxSize = 5f;
		EngineHost.RunFrame(0.02f);
		Assert.Equal(96f, width(free), 2);
		Assert.Equal(96f, width(small), 2);
		Assert.Equal(192f, width(once), 2);
	}

	[Fact]
	public void AngleHelpersTurnAndScaleByDirection()
	{
		Scene.Start(dir);
		// RotAngleToScale: 0..360 degrees give scale 1..2 on the ticked axes; -90 reads as 270.
		Transform wing = Scene.Make<Transform>("wing");
		wing.localEulerAngles = new Vector3(0f, 0f, -90f);
		wing.localScale = new Vector3(1f, 1f, 3f);
		Scene.Make<RotAngleToScale>("scaler", r => {
			r.obj = new[] { wing };
			r.angleToScale = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(360f, 2f));
			r.axis = RotAngleToScale.Axis.Z;
			r.x = r.y = true;
		});
		// After a frame the curve maps 270 to 1 + 270 / 360 = 1.75 on x and y; z is not ticked and
		// keeps 3.
		EngineHost.RunFrame();
		Near(new Vector3(1.75f, 1.75f, 3f), wing.localScale);

		// RotFromChar: switched on, its local x points away from the archer.
		Scene.Make<CharControl>("archer", c => c.transform.position = new Vector3(2f, 0f, 0f));
		// Each call makes a new mark at (x, y) and reads its turn right after Make. With the
		// archer at (2, 0), the offsets (3, 0), (0, 4), (−3, 0) and (1, −1) give 0, 90, 180 and
		// −45, which reads as 315.
		Func<float, float, float> turn = (x, y) => Scene.Make<RotFromChar>("mark", r => r.transform.position = new Vector3(x, y, 0f)).transform.localEulerAngles.z;
		Assert.Equal(0f, turn(5f, 0f), 3);
		Assert.Equal(90f, turn(2f, 4f), 3);
		Assert.Equal(180f, turn(-1f, 0f), 3);
		Assert.Equal(315f, turn(3f, -1f), 3);

		// SpriteDirect2D: the sprite turns along the way it moved each step (plus its own turn);
		// a step under 0.01 leaves it.
		SpriteDirect2D flight = Scene.Make<SpriteDirect2D>("arrow", s => {
			// The child sprite is the part that turns; the test moves only the arrow's own
			// transform.
			s.sprAnchor = Scene.Make<Transform>("sprite", null, s.transform);
			s.rotateAngle = new Vector3(0f, 0f, 90f);
		});
		Transform sprite = flight.sprAnchor, arrow = flight.transform;
		// A frame before any move gives a starting point, so the (1, 0) step that follows reads as
		// 0 degrees.
		EngineHost.RunFrame(0.02f);
		arrow.position += new Vector3(1f, 0f, 0f);
		EngineHost.RunFrame(0.02f);
		Assert.Equal(0f, sprite.eulerAngles.z, 3);
		// A step of (−1, −1) points down-left, 225 degrees.
		arrow.position += new Vector3(-1f, -1f, 0f);
		EngineHost.RunFrame(0.02f);
		Assert.Equal(225f, sprite.eulerAngles.z, 3);
		// A 0.005 step is under the 0.01 limit, so the angle stays at 225.
		arrow.position += new Vector3(0.005f, 0f, 0f);
		EngineHost.RunFrame(0.02f);
		Assert.Equal(225f, sprite.eulerAngles.z, 3);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ClickPointShowsTheAimsDirectionAndPower()
	{
		Scene.Start(dir);
		Scene.ClickPointPrefab();
		GameData game = DataClass.Instance.gameData;
		game.isInGame = true;
		game.HeartNum = 1;
		CharControl archer = Scene.Make<CharControl>("archer");
		archer.Init();
		// A press at (2, 3), then a pull 1.5 units down: aims up at half the power.
		Touch(600f, 540f, TouchPhase.Began);
		EngineHost.RunFrame();
		ClickPoint point = archer.clickPoint;
		Assert.True(point.gameObject.activeSelf);
		// Pixel (600, 540) is 360 pixels left of centre, which is 4 units, so the press lands at
		// world (2, 3).
		Near(new Vector3(2f, 3f, 0f), point.transform.position);
		// Pixel y 405 is 135 pixels (1.5 units) below the press; the mark points the opposite way,
		// up at 90 degrees, with an x scale of 0.8.
		Touch(600f, 405f);
		EngineHost.RunFrame();
		Assert.Equal(90f, point.dirMark.localEulerAngles.z, 3);
		Assert.Equal(0.8f, point.dirMark.localScale.x, 4);
		// Once every touch is lifted, the point hides at the next frame.
		EngineHost.ClearTouches();
		EngineHost.RunFrame();
		Assert.False(point.gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RenderHelpersSetTheSortingOrderAndGiveEachObjectItsOwnTexture()
	{
		Scene.Start(dir);
		// Every sprite made here shares this one material, so a texture written to the shared
		// material would show on it.
		Material shared = new Material((Shader)null);
		Func<Type, SpriteRenderer> sprite = t => Scene.Make<SpriteRenderer>("sprite", r => {
			r.sharedMaterial = shared;
			// SetRenderOrder receives its order of 7 inside Make, and the sortingOrder read right
			// after already holds it.
			if (t == typeof(SetRenderOrder)) r.gameObject.AddComponent<SetRenderOrder>().renderOrder = 7;
			else r.gameObject.AddComponent(t);
		});
		Assert.Equal(7, sprite(typeof(SetRenderOrder)).sortingOrder);

		SA_Texture a = sprite(typeof(SA_Texture)).GetComponent<SA_Texture>(), b = sprite(typeof(SA_Texture)).GetComponent<SA_Texture>();
		Texture2D tex = new Texture2D(4, 4);
		// Setting a's texture leaves b and the shared material without one.
		a.texture = tex;
		Assert.Same(tex, a.texture);
		Assert.Null(b.texture);
		Assert.Null(shared.mainTexture);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GradientTextColoursTheVerticesFromBottomToTopOrLeftToRight()
	{
		Scene.Start(dir);
		GradientText gradient = Scene.Make<GradientText>("title", null, Scene.UIAnchor);
		// Each call builds five red vertices, the corners of a 10 by 20 box counter-clockwise from
		// the origin plus the centre (5, 10), runs ModifyVertices over them and returns their
		// green bytes.
		Func<byte[]> green = () => {
			float[] p = { 0f, 0f, 10f, 0f, 10f, 20f, 0f, 20f, 5f, 10f };
			List<UIVertex> verts = Enumerable.Range(0, 5).Select(i => new UIVertex { position = new Vector3(p[2 * i], p[2 * i + 1], 0f), color = new Color(1f, 0f, 0f, 1f) }).ToList();
			gradient.ModifyVertices(verts);
			return verts.Select(v => v.color.g).ToArray();
		};
		// The default colours: black at the bottom, white at the top.
		Assert.Equal(new byte[] { 0, 0, 255, 255, 127 }, green());
		// The horizontal option grades by x: corners at x = 0 get 0, those at x = 10 get 255, and
		// the centre, halfway, gets 127 again.
		gradient.horizonOpt = true;
		Assert.Equal(new byte[] { 0, 255, 255, 0, 127 }, green());
		// Disabled, the vertices keep their red colour, so every green byte is 0.
		gradient.enabled = false;
		Assert.Equal(new byte[5], green());
	}

	[Fact]
	public void PlatformAndSwitchHelpersShowTheirObjects()
	{
		Scene.Start(dir);
		// Makes a bare object in the given active state, which the helpers below are expected to
		// flip.
		Func<bool, GameObject> obj = on => { GameObject go = Scene.Make<Transform>("obj").gameObject; go.SetActive(on); return go; };
		GameObject[] google = { obj(false), obj(false) }, ios = { obj(true) };
		Scene.Make<ShowObjectPlatform>("platform", s => { s.googleObjs = google; s.IOSObjs = ios; });
		CheckPlatform tabs = Scene.Make<CheckPlatform>("tabs", c => { c.googleTab = obj(false); c.IOSTab = obj(true); });
		GameObject cover = obj(true);
		SceneTransition transition = Scene.Make<SceneTransition>("transition", t => t.activeObj = cover);
		// SceneTransition registers itself as Instance when it is made.
		Assert.Same(transition, SceneTransition.Instance);
		// One frame runs the components' start code.
		EngineHost.RunFrame();
		// Started: the Google objects and tab show, the iOS ones hide, the transition is off.
		Assert.True(google.All(g => g.activeSelf) && !ios[0].activeSelf);
		Assert.True(tabs.googleTab.activeSelf && !tabs.IOSTab.activeSelf);
		Assert.False(cover.activeSelf || transition.gameObject.activeSelf);

		// TabSelect(1) swaps to the iOS tab.
		tabs.TabSelect(1);
		Assert.True(!tabs.googleTab.activeSelf && tabs.IOSTab.activeSelf);
		transition.TurnOn();
		Assert.True(cover.activeSelf && transition.gameObject.activeSelf);
		transition.TurnOff();
		Assert.False(cover.activeSelf || transition.gameObject.activeSelf);

		// The index passed to TurnOn and TurnOff picks from objs, here the single iOS object.
		AnimObjEnable anim = Scene.Make<AnimObjEnable>("anim", a => a.objs = ios);
		anim.TurnOn(0);
		Assert.True(ios[0].activeSelf);
		anim.TurnOff(0);
		Assert.False(ios[0].activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RankPanelsSwapOnASwipeOfMoreThanAUnitOrAPress()
	{
		Scene.Start(dir);
		Scene.RankPanels();
		GameObjectProvider provider = GameObjectProvider.Instance;
		// The folded panel is shown through the provider; the open one is found by name in the
		// provider's list.
		GameObject folded = provider.StartupObject("rankFoldout"), open = provider.objects.First(o => o.name == "rankFoldin");
		// The drag handlers take no arguments, so the start and end points reach them only as the
		// current touch; the touch is set before each call and cleared afterwards.
		Action<GameObject, float, float> swipe = (panel, from, to) => {
			RankFoldControl rank = panel.GetComponent<RankFoldControl>();
			Touch(900f, from);
			rank.OnBeginDrag();
			Touch(900f, to, TouchPhase.Ended);
			rank.OnEndDrag();
			EngineHost.ClearTouches();
		};
		// 60 pixels up (under a unit) or a swipe down keeps the folded panel; 300 pixels up opens it.
		swipe(folded, 300f, 360f);
		swipe(folded, 700f, 300f);
		Assert.True(folded.activeSelf && !open.activeSelf);
		// 300 pixels are about 3.3 units, past the one-unit threshold.
		swipe(folded, 300f, 600f);
		Assert.True(!folded.activeSelf && open.activeSelf);
		// The open panel ignores a swipe up and folds on one down.
		swipe(open, 300f, 600f);
		Assert.True(open.activeSelf);
		swipe(open, 600f, 300f);
		Assert.True(folded.activeSelf && !open.activeSelf);
		// Its button swaps too.
		folded.GetComponent<RankFoldControl>().ButtonAct_Close();
		Assert.True(!folded.activeSelf && open.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SpriteGroupFadesTogetherSwapsMaterialsAndCallsBackOnce()
	{
		Scene.Start(dir);
		Material normal = new Material((Shader)null), grey = new Material((Shader)null);
		GameObject bg = Scene.New("bg");
		SpriteRenderer[] parts = Enumerable.Range(0, 2).Select(i => Scene.Make<SpriteRenderer>("part", r => r.sharedMaterial = normal, bg.transform)).ToArray();
		SpriteGroupRenderAnim group = bg.AddComponent<SpriteGroupRenderAnim>();
		group.renders = parts;
		// deactiveMat holds one material per renderer, in the same order as renders.
		group.deactiveMat = new[] { grey, grey };
		bg.SetActive(true);

		// SetColor with false swaps each renderer to its deactiveMat entry; with true it puts back
		// the material the renderer had before.
		group.SetColor(new Color(1f, 1f, 1f, 0f), false);
		Assert.All(parts, p => Assert.Same(grey, p.sharedMaterial));
		group.SetColor(new Color(1f, 1f, 1f, 0f), true);
		Assert.All(parts, p => Assert.Same(normal, p.sharedMaterial));

		List<int> calls = new List<int>();
		// The callback gets the group's object and the int passed last, here 1.
		group.StartColorAnim(Color.white, 0.3f, (go, arg) => { Assert.Same(bg, go); calls.Add(arg); }, 1);
		// Nine frames are about half of the 0.3 s fade, so alpha is near 0.5 when compared to one
		// decimal, and the callback has not run yet.
		EngineHost.RunFrames(9);
		Assert.All(parts, p => Assert.Equal(0.5f, p.color.a, 1));
		Assert.Empty(calls);
		// Thirty more frames run past the end: alpha is exactly 1 and the callback has run once.
		EngineHost.RunFrames(30);
		Assert.All(parts, p => Assert.Equal(1f, p.color.a));
		Assert.Equal(new[] { 1 }, calls);
		Assert.Empty(EngineHost.Errors);
	}
}
