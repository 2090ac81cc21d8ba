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
		GameObject dlg = Prefab("dlg", "UIInstance", typeof(Dialogue));
		Dialogue d = dlg.GetComponent<Dialogue>();
		d.titleText = Text(dlg.transform, "title");
		d.messageText = Text(dlg.transform, "message");
		d.yesBtn = Make<Button>("yes", null, dlg.transform).gameObject;
		d.yesText = Text(d.yesBtn.transform);
		d.noBtn = Make<Button>("no", null, dlg.transform).gameObject;
		d.noText = Text(d.noBtn.transform);
		d.iconImage = Image(dlg.transform, "icon");

		GameObject cover = Prefab("cover", null, typeof(CoverForDelay));
		cover.GetComponent<CoverForDelay>().msgText = Text(cover.transform);

		GameObject load = Prefab("dlgLoad", "UIInstance", typeof(DialogueLoad));
		DialogueLoad l = load.GetComponent<DialogueLoad>();
		l.screenshot = Image(load.transform, "screenshot");
		l.screenLoadTab = ServiceTabs(load.transform, "loading", "shot");

		Panel<DlgSaveLocalAndCloud>("dlgSaveLocalAndCloud", "UIBackable");
		Make<GPLoginUI>("GPLogin", g => g.loginState = ServiceTabs(g.transform, "signedIn", "signedOut", "connecting"), UIAnchor);
		Make<GooglePlayUI>("GooglePlayUI", null, UIAnchor);
		Make<SaveGameManager>("SaveGameManager");
		Make<AdManager>("AdManager");
		Make<AdTestButton>("AdTestButton");
		Make<PermissionManager>("PermissionManager");
	}

	/// <summary>A DCTab whose tabs are empty objects of those names, all hidden.</summary>
	public static DCTab ServiceTabs(Transform parent, params string[] names)
	{
		return Make<DCTab>("tabs", t => t.tabs = System.Array.ConvertAll(names, n => New(n, t.transform)), parent);
	}
}
