// Stand-in for the Android runtime-permission plug-in. Not the real plug-in, and no device: it
// answers at once through the messages the receiver object (named in InitActivity) takes, granted
// unless the host set grant to false.
using UnityEngine;

public static class PermissionPlugin {
	public enum AndroidPermission { READ_EXTERNAL_STORAGE, WRITE_EXTERNAL_STORAGE }

	/// <summary>Host: whether checks and requests come back granted.</summary>
	public static bool grant = true;
	static string receiver;

	public static void InitActivity(string receiverName) { receiver = receiverName; }
	public static void TestMethod(string msg) { Send("TestM", msg); }
	public static void CheckPermissions(AndroidPermission[] permissions) { Send("CheckSelfPermissionsResult", Answer()); }
	public static void RequestPermissions(AndroidPermission[] permissions) { Send("RequestPermissionsResult", Answer()); }

	static string Answer() { return grant ? "PERMISSION_GRANTED" : "PERMISSION_DENIED"; }

	static void Send(string method, string msg) {
		GameObject go = receiver == null ? null : GameObject.Find(receiver);
		if (go != null) go.SendMessage(method, msg, SendMessageOptions.DontRequireReceiver);
	}
}
