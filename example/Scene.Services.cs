using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	/// <summary>
	/// The start scene's online-service parts: the dialog, cover and cloud-load dialog prefabs, the
	/// local/cloud save panel, the sign-in toggle, the leaderboard and achievement buttons, the save
	/// manager, the ad manager with its test buttons and the permission manager.
	/// </summary>
	public static void Services()
	{
		GameObject cover = Prefab("cover", null, typeof(CoverForDelay));
		cover.GetComponent<CoverForDelay>().msgText = Text(cover.transform);

		GameObject load = Prefab("dlgLoad", "UIInstance", typeof(DialogueLoad));
		DialogueLoad l = load.GetComponent<DialogueLoad>();
		l.screenshot = Image(load.transform, "screenshot");
		l.screenLoadTab = Tabs(load.transform, 2);

		Panel<DlgSaveLocalAndCloud>("dlgSaveLocalAndCloud", "UIBackable");
		Make<GPLoginUI>("GPLogin", g => g.loginState = Tabs(g.transform, 3), UIAnchor);
		Make<GooglePlayUI>("GooglePlayUI", null, UIAnchor);
		Make<SaveGameManager>("SaveGameManager");
		Make<AdManager>("AdManager");
		Make<AdTestButton>("AdTestButton");
		Make<PermissionManager>("PermissionManager");
	}

}
