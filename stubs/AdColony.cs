// Stand-in for the AdColony video ad plug-in and its support manager. Not the real plug-in, and no
// ad network: no video is ready unless the host sets AdColonySupportMgr.ready; ShowVideo reports
// through AdColony.OnVideoFinished at once whether a video was shown.
using System;

public static class AdColony {
	public static event Action<bool> OnVideoFinished;
	internal static void Finish(bool shown) { if (OnVideoFinished != null) OnVideoFinished(shown); }
}

public static class AdColonySupportMgr {
	public static bool ready;
	public static int videosShown;
	public static bool IsReady() { return ready; }
	public static void ShowVideo() {
		if (ready) videosShown++;
		AdColony.Finish(ready);
	}
}
