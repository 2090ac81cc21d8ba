/*
 * Offers a local or a cloud save. A local save happens at once, shows a toast and closes the
 * dialog. A cloud save, when SocialManager reports a connection, opens a confirmation Dialogue
 * whose yes starts the save request.
 */
using UnityEngine;

public class DlgSaveLocalAndCloud : DCAnimateClose
{
    public void ButtonAct_LocalSave()
    {
        DataClass.Instance.SaveUserData();
        ToasterMessage.Instance.SetSimpleMessage( Localization.Get("saveComplete"), 0.2f, true );
        GameObjectProvider.Instance.QuitObject( this.gameObject );
    }

    public void ButtonAct_CloudSave()
    {
        if (SocialManager.Instance.CheckConnection() == false)
        {
            return ;
        }

        GameObject dlgObj = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor");
        Dialogue dlg = dlgObj.GetComponent<Dialogue>();
        dlg.Init( Localization.Get("cloudSave"),SpriteProvider.Instance.GetSprite("googleplayicon"),Localization.Get("cloudSaveSave"),Localization.Get("save"),Localization.Get("cancel"), (num) =>
        {
            if( num == 0 )
            {
                SaveGameManager.Instance.ActionNewGameSaveRequest(dlg.gameObject);
            }
        } );
        // This dialog closes right away, before the confirmation is answered.
        GameObjectProvider.Instance.QuitObject(this.gameObject);
    }
}
