/*
 * Saves and loads the player's UserData as one Google Play saved-games snapshot. A save first
 * waits until the given dialogue object is inactive. It then captures the screen as the cover
 * image, shows a cover with a 30-second timeout, and submits the serialized data. Whichever comes
 * first, the result callback or the timeout, removes the cover and shows a toast. Loading shows a
 * cover and relies on the loaded event, which offers the data in a load dialogue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaveGameManager : MonoBehaviour {

	public static SaveGameManager Instance;
			
	bool isLoading;
	
	/// <summary>
	/// Only one instance survives, and only in a scene holding a StartScene-tagged object. Only
	/// that instance subscribes to the saved-games events.
	/// </summary>
	void Awake()
	{
		if( GameObject.FindGameObjectWithTag("StartScene") == null || Instance != null)
		{Destroy(this.gameObject);return;}
		else
		{Instance = this;}
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
	}

	//새로운 저장파일을 만드는(덮어쓰는) 루틴
	//호출부에서 화면 저장용 오브젝트(팝업창 등) 정보를 넘겨줌.
	public void ActionNewGameSaveRequest(GameObject obj)
	{
		StartCoroutine(MakeScreenshotAndSaveGameData(obj));
	}
	
	//저장 파일을 받아서 그 내용을 가져온다. 그게 끝이다. 호출부에서 GooglePlaySavedGamesManager.ActionGameSaveLoaded을 이용할 것.
	public void LoadGame()
	{	
		GooglePlaySavedGamesManager.instance.LoadSpanshotByName("SaveData");
		
		PrefabProvider.Instance.InstancePrefab("cover", null, "UIAnchor").GetComponent<CoverForDelay>().Init(Localization.Get("load"));
	}
	
	private IEnumerator MakeScreenshotAndSaveGameData(GameObject obj)
	{
		while (CheckDialogue(obj))
		{
			yield return null;
		}
		
		// ReadPixels needs a fully rendered frame, so the capture waits for the end of the frame.
		yield return new WaitForEndOfFrame();  

		int width = Screen.width;
		int height = Screen.height;
		
		Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		Screenshot.Apply();
		
		// Started by name so that ActionGameSaveResult can stop it by the same name.
		StartCoroutine("CheckLoadingTime");

		UserData ud = DataClass.Instance.userData;

		string currentSaveName = "SaveData";
		string description = "armyCat";
		System.TimeSpan ts = System.DateTime.Now - System.DateTime.FromOADate(ud.firstPlayTime);
		
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		// The last argument is play time in milliseconds since firstPlayTime, an OLE Automation
		// date, or 0 when no first play time is set.
		GooglePlaySavedGamesManager.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, DCFileManager.ToByteArray<UserData>(ud), ud.firstPlayTime == 0 ? 0 : (long)ts.TotalMilliseconds);
				
		Destroy(Screenshot);
	}
	
	private bool CheckDialogue(GameObject obj)
	{
		if (obj != null && obj.activeSelf)
		{
			return  true;
		}
		
		return false;
	}
	
	private IEnumerator CheckLoadingTime()
	{
		isLoading = true;
		
		PrefabProvider.Instance.InstancePrefab("cover", null, "UIAnchor").GetComponent<CoverForDelay>().Init(Localization.Get("save"));

		yield return new WaitForSeconds(30);
		
		isLoading = false;
		
		CoverForDelay.DestroyCover();
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		if (ToasterMessage.Instance != null)
		{
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("saveFailed"), string.Empty);		
		}
	}
	
	private void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		// isLoading is false once the timeout has run, so later results are ignored.
		if (!isLoading) return;
		
		StopCoroutine("CheckLoadingTime");
		
		CoverForDelay.DestroyCover();
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		
		if (ToasterMessage.Instance != null)
		{
			if (result.IsSucceeded)
			{
				ToasterMessage.Instance.SetSimpleMessage(Localization.Get("saveComplete"), string.Empty);		
			}
			else
			{
				ToasterMessage.Instance.SetSimpleMessage(Localization.Get("saveFailed"), string.Empty);		
			}
		}
	}
	
	private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
	{
		CoverForDelay.DestroyCover();
		
		if (result.IsSucceeded && result.Snapshot != null && result.Snapshot.bytes != null && result.Snapshot.bytes.Length > 0)
		{
			DialogueLoad dlg = PrefabProvider.Instance.InstancePrefab("dlgLoad", null, "UIAnchor").GetComponent<DialogueLoad>();
			try
			{
				UserData uData = DCFileManager.ByteArrayToObject<UserData>(result.Snapshot.bytes);
				uData.DataInit();
				dlg.Init(result.Snapshot.meta.CoverImageUrl, uData);
			}
			catch
			{
				// Any failure while deserializing or initialising the data is treated as a version
				// mismatch. The half-built load dialogue is removed and a native dialog is shown.
				Destroy(dlg.gameObject);
				AndroidDialog dialog = AndroidDialog.Create(
					"Version Error",
					"Save file version mismatch.\n Please upgrade this game"
				);
				dialog.ActionComplete += OnDialogClose;
			}
		}
		else
		{
			ToasterMessage.Instance.SetSimpleMessage(Localization.Get("noSave"), string.Empty);		
		}
	}
	/// <summary>
	/// YES opens the game's store listing and NO quits, while any other result does nothing.
	/// </summary>
	private void OnDialogClose (AndroidDialogResult result) {
		switch (result) {
		case AndroidDialogResult.YES:
			Application.OpenURL("market://details?id=kr.co.lanvomex.pixelArchery");
			break;
		case AndroidDialogResult.NO:
			Application.Quit();
			break;
		}
	}
	
	private void ActionConflict(GP_SnapshotConflict result) 
	{
		
		CoverForDelay.DestroyCover();
		
		GP_Snapshot selectedSnapshot = result.Snapshot;
		GP_Snapshot conflictingSnapshot = result.ConflictingSnapshot;
		
		GP_Snapshot winnerSnapshot = selectedSnapshot;
		// Conflicts resolve to whichever snapshot was modified later, and ties keep the selected
		// one.
		if (selectedSnapshot.meta.LastModifiedTimestamp < conflictingSnapshot.meta.LastModifiedTimestamp)
		{
			winnerSnapshot = conflictingSnapshot;
		}
		
		result.Resolve(winnerSnapshot);
	}
}
