/*
 * Bridges Unity to the native permission plugin. The single instance hands its GameObject name to
 * the plugin and forwards check and request calls. The message methods receive the plugin's string
 * replies and turn them into bool events, where a reply counts as granted only when it equals
 * PERMISSION_GRANTED exactly. In the Windows editor no plugin call is made: a check reports false
 * and a request reports true.
 */
using UnityEngine;
using System.Collections;

public class PermissionManager : MonoBehaviour {

    const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    public static PermissionManager Instance;
    public DCAction<bool> OnCheckPermissions;
    public DCAction<bool> OnRequestPermissions;

    void Awake()
    {
        // Keeps the first instance; any later one destroys its own GameObject before touching the
        // plugin.
        if( Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;

        PermissionPlugin.InitActivity(gameObject.name);
    }

    #region public method
    public void SendTestMessage(string msg)
    {
        PermissionPlugin.TestMethod(msg);
    }

    public void CheckPermissions(PermissionPlugin.AndroidPermission[] permission)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            OnCheckPermissions.doAction(false);
            return;
        }

        PermissionPlugin.CheckPermissions(permission);
    }

    public void RequestPermissions(PermissionPlugin.AndroidPermission[] permission)
    {
        StartCoroutine(RequestPermission(permission));
    }

    IEnumerator RequestPermission(PermissionPlugin.AndroidPermission[] permission)
    {
        // Waits one frame before requesting or reporting.
        yield return null;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            OnRequestPermissions.doAction(true);
            yield break;
        }
        
        PermissionPlugin.RequestPermissions(permission);

    }
    #endregion

    #region received message
    void TestM(string msg)
    {
        Debug.Log(msg + "_by Unity");
    }

    void CheckSelfPermissionsResult(string msg)
    {
        Debug.Log("CheckSelfPermissionResult : "+msg);
        bool result = (msg == PERMISSION_GRANTED);
        OnCheckPermissions.doAction(result);
    }

    void RequestPermissionsResult(string msg)
    {
        Debug.Log("RequestPermissionsResult : " + msg);
        bool result = (msg == PERMISSION_GRANTED);
        OnRequestPermissions.doAction(result);
    }
    #endregion
}
