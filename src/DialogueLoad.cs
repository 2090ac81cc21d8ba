/*
 * Shows a saved game offered for loading. Init keeps the UserData, shows the first tab and
 * downloads the screenshot, then switches to the second tab once the image is displayed. Choosing
 * 0 installs that data as the current user data and sends GB_LOAD to the game's state machine;
 * choosing 1 only closes the dialogue. A save whose version is above 0 instead opens an Android
 * dialog: yes opens the store page and no quits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DialogueLoad : DCAnimateClose {
    private UserData data;

    public Image screenshot;
    public DCTab screenLoadTab;
    public Text conquestAreaText;
    public Text coinText;
    public Text catText;
    public Text leafText;
    public Text gemText;

    private string noSound;
    private string yesSound;

    void OnEnable()
    {
        DCUtility.soundPop(this.gameObject, "pop");
        noSound = yesSound = "click";
    }

    public void Init(string screenShotURL, UserData data)
    {
        this.data = data;

        if (data.version > 0)
        {
            AndroidDialog dlg = AndroidDialog.Create("Version Error", "Save file version mismatch.\n Please upgrade this game");
            dlg.ActionComplete += OnDialogClose;
            // Returning here skips the screenshot download, so the tabs stay as they were.
            return;
        }

        screenLoadTab.TabSelect(0);
		StartCoroutine(LoadSnapshot(screenShotURL));
	}

    void OnDialogClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                Application.OpenURL("market://details?id=kr.co.lanvomex.pixelArchery");
                break;
            case AndroidDialogResult.NO:
                Application.Quit();
                break;
        }
    }

    public void ButtonActSelect(int selectOption)
    {
        DCUtility.soundPopAtOrigin((selectOption == 0) ? yesSound : noSound);
        if (selectOption == 0)
        {
            bool serializeLoadCondition = true;
            try
            {
                // The data passes through the file entry named userData before reaching DataClass;
                // if this throws, the application quits.
                DCFileData loadData = DCFileManager.getFileData("userData");
                loadData.FileBody = data;
                DataClass.Instance.userData = (loadData.FileBody as UserData);
            }
            catch
            {
                serializeLoadCondition = false;
                Application.Quit();
            }

            if (serializeLoadCondition == true)
            {
            }

            GameControl.Instance.fsm.SendEvent("GB_LOAD");
            GameObjectProvider.Instance.KillObject(this.gameObject);
        }
        if (selectOption == 1)
        {
            GameObjectProvider.Instance.KillObject(this.gameObject);
        }
    }

    IEnumerator LoadSnapshot(string url)
    {
        WWW www = new WWW(url);
		yield return www;

		Sprite spr = new Sprite();
		// Uses the whole downloaded texture, with its pivot at the bottom-left corner and 48
		// pixels per unit.
		spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 48.0f);
		screenshot.sprite = spr;
        screenLoadTab.TabSelect(1);
	}
}
