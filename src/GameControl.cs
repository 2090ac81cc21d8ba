using UnityEngine;

public class GameControl : MonoBehaviour
{
    /////////////////////////////////////
    //  PLAY MAKER
    /////////////////////////////////////
    public PlayMakerFSM fsm;

    public static int pauseDepth = 0;
    public static float backupTimeScale = 0;
    public static bool adPause = false;

    public DCAction OnLevelLoadEnd;
    [HideInNormalInspector] public bool exitMenuIsPop = false;

    public static GameControl Instance = null;

    //FOR PAUSE CONTROL
    public static void PauseGame()
    {
        if (pauseDepth == 0) {
            backupTimeScale = Time.timeScale;
        }
        ++pauseDepth;
        Time.timeScale = 0.0f;
    }

    public static void ResumeGame()
    {
        --pauseDepth;
        if (pauseDepth < 0)
            pauseDepth = 0;

        if (pauseDepth <= 0) {
            Time.timeScale = backupTimeScale == 0 ? 1.0f : backupTimeScale;
        }
    }

    public static void ForcedResume()
    {
        pauseDepth = 0;
        Time.timeScale = 1.0f;
    }

    [HideInNormalInspector]
    public int screenWidth;
    [HideInNormalInspector]
    public int screenHeight;
    
    void Awake()
    {
        exitMenuIsPop = false;

        if (Instance != null || StartFlag.isStart == false) {
            GameObject.Destroy (gameObject);
        } else {
            Instance = this;
        }
		
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

    void OnLevelWasLoaded(int level) {
        OnLevelLoadEnd.doAction();
    }

    void OnApplicationPause(bool pause) {
        #if true || UNITY_ANDROID || UNITY_IPHONE
        if (StartFlag.isStart) {
            if (DataClass.Instance != null && DataClass.Instance.gameData.GameState != GameState.GAME)
                return;

            if (pause == false) {
                if (adPause) {
                    adPause = false;
                    return;
                }

                Transform anchor = GameObject.FindGameObjectWithTag("UIAnchor").transform;
                int childCount = anchor.childCount;
                for (int i = childCount-1; i >= 0; --i) {
                    Transform tr = anchor.GetChild(i);
                    if (tr.tag == "UIDontBack" && tr.gameObject.activeSelf) {
                        return;
                    }
                }

                DataClass.Instance.UpdateDiffToPDTTime();
                PopAppExitDialogueInGame();

            }
        }
        #endif
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.isLoadingLevel != false) return;

            Transform anchor = GameObject.FindGameObjectWithTag("UIAnchor").transform;
            int childCount = anchor.childCount;
            for (int i = childCount-1; i >= 0; --i) {
                Transform tr = anchor.GetChild(i);
                if (tr.tag == "UIDontBack" && tr.gameObject.activeSelf) {
                    tr.gameObject.SendMessage("BackEvent", SendMessageOptions.DontRequireReceiver);
                    return;
                }
                if (tr.tag == "UIBackable" && tr.gameObject.activeSelf) {
                    fsm.SendEvent("BACK");
                    return;
                }
                if (tr.tag == "UIOverlap" && tr.gameObject.activeSelf) {
                    tr.SendMessage("ButtonActSelect", 1, SendMessageOptions.DontRequireReceiver);
                    GameObjectProvider.Instance.QuitObject(tr.gameObject);
                    return;
                }
                if (tr.tag == "UIInstance" && tr.gameObject.activeSelf) {
                    tr.SendMessage("ButtonActSelect", 1, SendMessageOptions.DontRequireReceiver);
                    GameObjectProvider.Instance.KillObject(tr.gameObject);
                    return;
                }
                if (tr.tag == "UIBase" && tr.gameObject.activeSelf) {
                    if (Application.loadedLevelName != "game") {
                        PopAppExitDialogue();
                    } else {
                        PopAppExitDialogueInGame();
                    }
                    return;
                }
            }
            if (DataClass.Instance != null && DataClass.Instance.gameData.GameState != GameState.GAME) {
                PopAppExitDialogue();
            } else {
                PopAppExitDialogueInGame();
            }
        }
    }

    public void PopAppExitDialogue() {
        if (exitMenuIsPop) return;
        exitMenuIsPop = true;
        GameObject go = PrefabProvider.Instance.InstancePrefab("pause", Vector3.zero, Quaternion.identity, null, "UIAnchor");
        DlgButtonUI dlgUI = go.GetComponent<DlgButtonUI>();

        dlgUI.Init(ExitDlgAction);
    }

    void ExitDlgAction(int selectNum) {
        exitMenuIsPop = false;
        
        if (selectNum == 0) {
            DataClass.Instance.SaveUserData();
            GameObjectProvider.Instance.StartupObject("transition", null);
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("exitGame-desc2"), "");

            exitWithMenu = true;
            DCAnimation.AddWaitAnim(this.gameObject, 1.0f, delegate() {
                Application.Quit();
            }, true, true);

        }
    }

    bool exitWithMenu = false;


    public void PopAppExitDialogueInGame() {
        if (exitMenuIsPop) return;
        exitMenuIsPop = true;
        GameObject go = PrefabProvider.Instance.InstancePrefab("pauseInGame", Vector3.zero, Quaternion.identity, null, "UIAnchor");
        DlgButtonUI dlgUI = go.GetComponent<DlgButtonUI>();

        dlgUI.Init(ExitDlgActionInGame);
    }

    void ExitDlgActionInGame(int selectNum) {
        exitMenuIsPop = false;

        if (selectNum == 0) {
            DataClass.Instance.SaveUserData();
            fsm.SendEvent("EXITGAME");
        }
    }

    void OnApplicationQuit() {
        if (Application.isEditor != false) {
            DataClass.Instance.SaveUserData();
        }
    }

    public void ForceDestroyTarget(float range, float duration, int repeat, int damage = 0, bool isIgnoreVisible = false) {
        HpProperty[] col = FindObjectsOfType<HpProperty>();
        GameObject charAnchorGo = GameObject.FindGameObjectWithTag("CharAnchor");
        Transform charAnchorTr = null;
        if (charAnchorGo != null)
            charAnchorTr = charAnchorGo.transform;

        if (charAnchorTr != null && Time.time > DataClass.Instance.gameData.gameStartTime + 1.0f) {
            PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("ptc-recover"), charAnchorTr.position, Quaternion.identity, null);
            PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("ptc-explo"), charAnchorTr.position, Quaternion.identity, null);
        }

        if (charAnchorTr != null)
            SplashEffectControl.NewEffect(charAnchorTr.position, duration, 10, range/3.0f, range, repeat, damage, isIgnoreVisible);
    }

    public void ForceDestroyTarget(float range, float duration, GameObject ExploPrefab, int repeat, int damage = 0, bool isIgnoreVisible = false) {
        HpProperty[] col = FindObjectsOfType<HpProperty>();
        GameObject charAnchorGo = GameObject.FindGameObjectWithTag("CharAnchor");
        Transform charAnchorTr = null;
        if (charAnchorGo != null)
            charAnchorTr = charAnchorGo.transform;

        if (charAnchorTr == null)
            return;

        PoolManagerUtility.Spawn("", ExploPrefab, charAnchorTr.position, Quaternion.identity, null);
        SplashEffectControl.NewEffect(charAnchorTr.position, duration, 10, range/3.0f, range, repeat, damage, isIgnoreVisible);
    }

    public void PlayerDie() {
        fsm.SendEvent("DIE");
    }

    public void PlayerRecover() {
        ForceDestroyTarget(15.0f, 0.15f, 1, 0, false);
    }

    public void PlayerPassLastDistance() {
        ToasterMessage.Instance.SetSimpleMessage(Localization.Get("passLastDist"), "");
        if (CharPlayerable.IsInited()) {
            ForceDestroyTarget(15.0f, 0.15f, 1, 0, false);
        }

        GameData gameData = DataClass.Instance.gameData;

        int coin = (int)gameData.GetOptionValue(BoostOption.Option.CoinAtGrave);
        if (coin > 0) {
            if (CharPlayerable.IsInited()) {
                for (int j = 0; j < 10; ++j) {
                    GameObject coinGo = PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("coinPop-prefab"), CharPlayerable.Instance.transform.position, Quaternion.identity, null).gameObject;
                    CoinProperty coinProp = coinGo.GetComponent<CoinProperty>();
                    coinProp.coinNum = coin/10;
                }
            } else {
                gameData.CoinNum += coin;
            }
        }

        if (gameData.GetOptionValue(BoostOption.Option.RecoverAtGrave) > 0) {
            gameData.HeartNum = gameData.GetMaxHeart();
        }
    }

    public void PlayerPassTodayBestDistance() {
        ToasterMessage.Instance.SetSimpleMessage(Localization.Get("passTodayDist"), "");
        if (CharPlayerable.IsInited()) {
            ForceDestroyTarget(15.0f, 0.15f, 1, 0, false);
        }

    }

    public void PlayerPassAlltimeBestDistance() {
        ToasterMessage.Instance.SetSimpleMessage(Localization.Get("passAllTimeDist"), "");
        if (CharPlayerable.IsInited()) {
            ForceDestroyTarget(15.0f, 0.15f, 1, 0, false);
        }
    }

    public void PlayerPassScoreMultiDistance() {
        int radderMultiply = Mathf.RoundToInt(DataClass.Instance.gameData.Distance / 10.0f);
        switch (DataClass.Instance.gameData.gameMode) {
        case DCGameMode.Normal:
            DataClass.Instance.userData.ScoreMultiplier = radderMultiply;
            break;
        case DCGameMode.Running:
            DataClass.Instance.userData.ScoreRunningMultiplier = radderMultiply;
            break;
        }
        ToasterMessage.Instance.SetSimpleMessage(Localization.Get("scoreMultiUpdate") + " <color=grey> x</color><size=64>" + radderMultiply + "</size>", "");
    }

    public void PlayerPassCoinPackPoint() {
        DCUtility.soundPopAtOrigin("coinCollect");
        ForceDestroyTarget(10.0f, 0.15f, 1, 0, false);
        DataClass.Instance.gameData.nextCoinPackPoint += DataClass.Instance.gameData.GetOptionValue(BoostOption.Option.CoinSupplyPerDist);
        PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("ptc-recover"), CharPlayerable.Instance.transform.position, Quaternion.identity, null);
        for (int i = 0; i < 10; ++i) {
            GameObject coinGo = PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("coinPop-prefab"), CharPlayerable.Instance.transform.position, Quaternion.identity, null).gameObject;
            CoinProperty coinProp = coinGo.GetComponent<CoinProperty>();
            coinProp.coinNum = 10;
        }
    }

    public void PlayerPassHealthPackPoint() {
        DCUtility.soundPopAtOrigin("recovery");
        ForceDestroyTarget(10.0f, 0.15f, 1, 0, false);
        DataClass.Instance.gameData.nextHealthPackPoint += DataClass.Instance.gameData.GetOptionValue(BoostOption.Option.HealthPackSupplyPerDist);
        DataClass.Instance.gameData.HeartNum += 1;
        PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("ptc-recover"), CharPlayerable.Instance.transform.position, Quaternion.identity, null);
    }

    public void PlayerPassGoalPoint() {
        DCUtility.soundPopAtOrigin("recovery");
        ForceDestroyTarget(50.0f, 0.15f, 1, 0, true);
        PoolManagerUtility.Spawn("", PrefabProvider.Instance.GetPrefabObject("ptc-recover"), CharPlayerable.Instance.transform.position, Quaternion.identity, null);
        fsm.SendEvent("GOAL");
    }

    public void PlayerEnterGame() {
        CharPlayerable playerChar = FindObjectOfType<CharPlayerable>() as CharPlayerable;

        if (playerChar != null) {
            playerChar.PlayerEnterGame();
        }
    }

    public void PlayerPopGame() {
        CharPlayerable playerChar = FindObjectOfType<CharPlayerable>() as CharPlayerable;

        if (playerChar != null) {
            playerChar.PlayerPopGame();
        }

        DataClass.Instance.gameData.Distance = DataClass.Instance.gameData.Distance;

        ForceDestroyTarget(25.0f, 0.2f, 1, 0, false);
    }

    //Actions To Game
    public void TargetGenStart() {
        TargetGenerate[] gens = FindObjectsOfType<TargetGenerate>();
        if (gens != null ) {
            for (int i = 0; i < gens.Length; ++i) {
                gens[i].StartTargetGen();
            }
        }

        TargetGenerateStep[] gensStep = FindObjectsOfType<TargetGenerateStep>();
        if (gensStep != null ) {
            for (int i = 0; i < gensStep.Length; ++i) {
                gensStep[i].StartTargetGen();
            }
        }

        TargetGenerateStepPos[] gensStepPos = FindObjectsOfType<TargetGenerateStepPos>();
        if (gensStepPos != null ) {
            for (int i = 0; i < gensStepPos.Length; ++i) {
                gensStepPos[i].StartTargetGen();
            }
        }
    }

    public void PreMoveBackgroundInStart() {
        BackgroundMove[] bgs = FindObjectsOfType<BackgroundMove>();
        int md = 0;
        if (DataClass.Instance.gameData.GetOptionValue(BoostOption.Option.StartDistance) > 0) {
            md += (int)DataClass.Instance.gameData.GetOptionValue(BoostOption.Option.StartDistance);
        }
        if (bgs != null) {
            for (int i = 0; i < bgs.Length; ++i) {
                bgs[i].MoveToStep(md);
            }
        }
    }

    public void MoveBackgroundInStart() {
        BackgroundMove[] bgs = FindObjectsOfType<BackgroundMove>();
        if (bgs != null) {
            for (int i = 0; i < bgs.Length; ++i) {
                bgs[i].MoveToStep(5);
            }
        }
    }
    
    public void PlayeEnterGodMode() {
        DataClass.Instance.gameData.EnterGodMode(2.0f, 2.0f);
    }
    public void MoveBackgroundAtStartPoint() {
        GameData gameData = DataClass.Instance.gameData;
        BackgroundMove[] bgs = FindObjectsOfType<BackgroundMove>();
        if (bgs != null) {
            float startDist = gameData.gameStartDistance;
            for (int i = 0; i < bgs.Length; ++i) {
                bgs[i].ForceMovePoint(startDist);
            }
        }
    }

    public void MoveBackgroundByBoost() {
        GameData gameData = DataClass.Instance.gameData;
        BackgroundMove[] bgs = FindObjectsOfType<BackgroundMove>();
        if (bgs != null) {
            if (gameData.GetOptionValue(BoostOption.Option.RestartAtAlltimeBest) > 0) {
                switch (DataClass.Instance.gameData.gameMode) {
                case DCGameMode.Normal:
                    for (int i = 0; i < bgs.Length; ++i) {
                        bgs[i].ForceMovePoint(DataClass.Instance.userData.bestDistanceEver - gameData.gameStartDistance);
                    }
                    break;
                case DCGameMode.Running:
                    for (int i = 0; i < bgs.Length; ++i) {
                        bgs[i].ForceMovePoint(DataClass.Instance.userData.bestRunningDistanceEver - gameData.gameStartDistance);
                    }
                    break;
                }
            } else if (gameData.GetOptionValue(BoostOption.Option.RestartAtTodayBest) > 0) {
                switch (DataClass.Instance.gameData.gameMode) {
                case DCGameMode.Normal:
                    for (int i = 0; i < bgs.Length; ++i) {
                        bgs[i].ForceMovePoint(DataClass.Instance.userData.bestDistanceToday - gameData.gameStartDistance);
                    }
                    break;
                case DCGameMode.Running:
                    for (int i = 0; i < bgs.Length; ++i) {
                        bgs[i].ForceMovePoint(DataClass.Instance.userData.bestRunningDistanceToday - gameData.gameStartDistance);
                    }
                    break;
                }
            } else if (gameData.GetOptionValue(BoostOption.Option.RestartAtGrave) > 0) {
                switch (DataClass.Instance.gameData.gameMode) {
                case DCGameMode.Normal:
                    for (int i = 0; i < bgs.Length; ++i) {
                        bgs[i].ForceMovePoint(DataClass.Instance.userData.lastDistance - gameData.gameStartDistance);
                    }
                    break;
                case DCGameMode.Running:
                    for (int i = 0; i < bgs.Length; ++i) {
                        bgs[i].ForceMovePoint(DataClass.Instance.userData.lastRunningDistance - gameData.gameStartDistance);
                    }
                    break;
                }
            }
        }
    }
    

}
