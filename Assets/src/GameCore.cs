using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class the engine calls, on the GameObject "GameCore". Awake builds the first scene (the
/// scene file is not written, so its objects, components and inspector values are made here);
/// Start runs the steps of StartFightTask: modules, player, arena, stage, then onGameStart.
/// </summary>
public class GameCore : MonoBehaviour
{
    public static class Config
    {
        public static bool DebugControlLabel;
    }

    static GameCore s_instance;
    public static GameCore Instance { get { return s_instance; } }

    public static string BuildName { get; private set; }
    public static string Version { get; private set; }

    public static Action onGameStart;
    public static Action<bool> OnGamePause;

    private const int ENEMY_ROOT_COUNT = 11;

    private FightStageModule m_fightStage;

    void Awake()
    {
        s_instance = this;
        BuildName = "Android";
        Version = "1.0.0";

        // The arena scenes are loaded over the first one: the game objects stay.
        DontDestroyOnLoad(gameObject);

        // Modules register with ModuleMgr in their Awake.
        gameObject.AddComponent<ModuleMgr>();

        BuildScene();
    }

    void Start()
    {
        StartCoroutine(StartGame());
    }

    void Update()
    {
        // The Android back key.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnAndroidBack();
        }
    }

    /// <summary>
    /// The top dialog gets OnAndroidBackPressed; with one screen shown or none, nothing happens.
    /// </summary>
    void OnAndroidBack()
    {
        CLog.Log("GameCore: back key on " + TUIScreenMgr.Instance.GetCurrentScreen());
        TUIScreenMgr.Instance.PresseAndroidBack();
    }

    void OnApplicationPause(bool paused)
    {
        if (OnGamePause != null)
        {
            OnGamePause(paused);
        }
    }

    /// <summary>
    /// While a video ad plays (ADOuter).
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    public void Exit()
    {
        Application.Quit();
    }

    #region the first scene

    /// <summary>
    /// Every object is made inactive and activated once its inspector values are set, so each Awake
    /// sees them as it would in a loaded scene. The stage stays hidden until the fight starts.
    /// </summary>
    void BuildScene()
    {
        Transform root = transform;

        // Templates that the code copies (NGUITools.AddChild, Instantiate): never active.
        GameObject prefabs = NewInactive("Prefabs", root);

        BuildUI(root);

        // ---- modules (ChaosModule loads first by its order; LoadSaveModule last) ----
        GameObject modules = NewInactive("Modules", root);
        modules.AddComponent<ChaosModule>();
        modules.AddComponent<HeroModule>();
        modules.AddComponent<StatsModule>();
        modules.AddComponent<MissionModule>();
        modules.AddComponent<AniformSpecialModule>();
        modules.AddComponent<EvloveModule>();
        modules.AddComponent<SkillTreeModule>();
        modules.AddComponent<GameEffectModule>();
        modules.AddComponent<AchievementModule>();
        modules.AddComponent<LeaderBoardModule>();
        modules.AddComponent<ADModule>();
        modules.AddComponent<FlurryModule>();
        modules.AddComponent<SocialModule>();
        modules.AddComponent<ShopModule>();
        modules.AddComponent<IAPModule>();
        // Last: its OnLoad hands the saved game to the managers that the modules above build.
        LoadSaveModule loadSave = modules.AddComponent<LoadSaveModule>();
        loadSave.fileName = "cyrerio_tc.dat";
        loadSave.bakFileName = "cyrerio_tc_bak.dat";
        loadSave.dataFormat = 1;

        // ---- fight ----
        GameObject fight = NewInactive("Fight", root);
        FightMgr fightMgr = fight.AddComponent<FightMgr>();

        GameObject stageGo = NewInactive("FightStage", root);
        FightStageModule stage = stageGo.AddComponent<FightStageModule>();
        FightDropController dropController = stageGo.AddComponent<FightDropController>();
        fightMgr.fightStage = stage;
        m_fightStage = stage;

        GameObject shadow = NewObject("Shadow", prefabs.transform);

        // stage camera, with the shakes CameraPathModule plays
        GameObject cameraGo = NewObject("StageCamera", stageGo.transform);
        cameraGo.transform.localPosition = new Vector3(0f, 1.5f, -6f);
        cameraGo.transform.localEulerAngles = new Vector3(5f, 0f, 0f);
        Camera stageCamera = cameraGo.AddComponent<Camera>();
        AddShake(cameraGo, CameraPathModule.EVENT_CAMERA_SHAKE_POSITION, new Vector3(0.1f, 0.1f, 0f), 0.2f);
        AddShake(cameraGo, CameraPathModule.EVENT_SPECIAL_CAMERA_SHAKE_POSITION, new Vector3(0.3f, 0.3f, 0f), 0.5f);
        stage.stageCamera = cameraGo;
        stage.camera = stageCamera;
        stage.cameraResetPosition = cameraGo.transform.localPosition;
        stage.cameraResetAngle = cameraGo.transform.localEulerAngles;

        // player
        GameObject playerGo = NewObject("Player", stageGo.transform);
        PlayerStageMgr playerStageMgr = playerGo.AddComponent<PlayerStageMgr>();
        playerStageMgr.playerRoot = NewObject("PlayerRoot", playerGo.transform).transform;
        playerStageMgr.playerRoot.localPosition = new Vector3(-1.5f, 0f, 0f);
        playerStageMgr.playerRoot.localEulerAngles = new Vector3(0f, 90f, 0f);
        playerStageMgr.shadow = shadow;
        playerStageMgr.shadowPosition = Vector3.zero;
        playerStageMgr.shadowRotate = new Vector3(90f, 0f, 0f);
        playerStageMgr.shadowScale = Vector3.one;
        stage.playerStageMgr = playerStageMgr;

        // opponents: roots 0..10 and the two high value target roots
        GameObject enemiesGo = NewObject("Enemies", stageGo.transform);
        EnemyStageMgr enemyStageMgr = enemiesGo.AddComponent<EnemyStageMgr>();
        enemyStageMgr.enemyRoots = new Transform[ENEMY_ROOT_COUNT];
        for (int i = 0; i < ENEMY_ROOT_COUNT; i++)
        {
            enemyStageMgr.enemyRoots[i] = NewEnemyRoot("EnemyRoot" + i, enemiesGo.transform, new Vector3(1.5f, 0f, 0f));
        }
        enemyStageMgr.HVTRoot = NewEnemyRoot("HVTRoot", enemiesGo.transform, new Vector3(1.5f, 0f, 0f));
        enemyStageMgr.HVTRoot2 = NewEnemyRoot("HVTRoot2", enemiesGo.transform, new Vector3(2.5f, 0f, 1f));
        enemyStageMgr.enemyRootObj = enemiesGo;
        enemyStageMgr.shadow = shadow;
        enemyStageMgr.shadowPosition = Vector3.zero;
        enemyStageMgr.shadowRotate = new Vector3(90f, 0f, 0f);
        enemyStageMgr.shadowScale = Vector3.one;
        stage.enemyStageMgr = enemyStageMgr;

        // the friend jumps in where the player stands
        GameObject friendGo = NewObject("Friend", stageGo.transform);
        friendGo.transform.localPosition = new Vector3(-1.5f, 0f, 0f);
        friendGo.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        stage.friendStageMgr = friendGo.AddComponent<FriendStageMgr>();

        stage.fightBackground = NewObject("FightBackground", stageGo.transform).AddComponent<UIFightBackground>();

        // drops
        GameObject dropCredit = NewDrop("DropCredit", prefabs.transform);
        GameObject dropCrystal = NewDrop("DropCrystal", prefabs.transform);
        GameObject dropChips = NewDrop("DropChips", prefabs.transform);

        GameObject dropCreditGo = NewObject("DropCredits", stageGo.transform);
        FightCreditDropEffect creditDrop = dropCreditGo.AddComponent<FightCreditDropEffect>();
        creditDrop.dropSoftObj = dropCredit;
        creditDrop.dropChpsObj = dropChips;
        creditDrop.xrandomRange = new Vector2(-60f, -20f);
        creditDrop.absxrandomRange = new Vector2(20f, 60f);
        creditDrop.yrandomRange = new Vector2(150f, 250f);
        creditDrop.zrandomRange = new Vector2(-60f, -20f);
        creditDrop.baszrandomRange = new Vector2(20f, 60f);
        stage.dropCreditRoot = dropCreditGo;

        GameObject filter = NewObject("DropColliderFilter", prefabs.transform);
        filter.AddComponent<BoxCollider>().isTrigger = true;
        filter.AddComponent<FightDropColliderFilter>();

        GameObject flyPath = NewObject("CreditFlyPath", prefabs.transform);
        flyPath.AddComponent<iTweenPath>().nodes = new List<Vector3> { Vector3.zero, Vector3.zero, Vector3.zero };

        dropController.fightCreditDrop = creditDrop;
        dropController.dropEventRoot = NewObject("DropEvents", stageGo.transform);
        dropController.creditFlyPathRoot = NewObject("CreditFlyPaths", stageGo.transform);
        dropController.stageCamera = stageCamera;
        dropController.dropColliderFilter = filter;
        dropController.pathObj = flyPath;
        dropController.droneControllerObj = NewDroneController(prefabs.transform, dropCredit, dropCrystal, dropChips);

        // ---- input ----
        GameObject touch = NewInactive("TouchNotifier", root);
        touch.AddComponent<TouchNotifier>();
        touch.AddComponent<FingerDownDetector>();

        GameObject touchMachine = NewInactive("TouchMachine", root);
        touchMachine.AddComponent<TouchMachine>();

        GameObject cameraPath = NewInactive("CameraPath", root);
        cameraPath.AddComponent<CameraPathModule>().stageCamera = cameraGo;

        GameObject dps = NewInactive("DPSCalculator", root);
        dps.AddComponent<DPSCalculator>();

        // ---- listeners and tickers ----
        GameObject listeners = NewInactive("Listeners", root);
        listeners.AddComponent<ADOuter>();
        listeners.AddComponent<GameEffectOuter>();
        listeners.AddComponent<AchievementEventTrigger>();
        listeners.AddComponent<GameGooglePlay>();
        listeners.AddComponent<TimePlayedStats>();
        listeners.AddComponent<SpecialMonitor>();
        listeners.AddComponent<ScriptFileMgr>().scriptFiles = new ScriptFile[0];
        listeners.AddComponent<ScriptMgr>();
        listeners.AddComponent<Notification>();
        listeners.AddComponent<ApkDownloader>();
        listeners.AddComponent<NetworkClient>();
        listeners.AddComponent<DataToServer>();

        modules.SetActive(true);
        fight.SetActive(true);
        stageGo.SetActive(true);
        touch.SetActive(true);
        touchMachine.SetActive(true);
        cameraPath.SetActive(true);
        dps.SetActive(true);
        listeners.SetActive(true);

        // ---- effects: FXOuter plays them through EffectMgr; FXEditorModule serves the FX-editor mode ----
        GameObject effects = NewInactive("Effects", root);
        effects.AddComponent<EffectModule>();
        effects.AddComponent<EffectMgr>();
        effects.AddComponent<FXEditorModule>().camera = stageCamera;
        effects.AddComponent<FXOuter>();
        effects.SetActive(true);

        // ---- the evolve stage: the aniform evolves there while the fight is hidden ----
        GameObject evolveGo = NewInactive("EvolveStage", root);
        EvolveStageMgr evolveStage = evolveGo.AddComponent<EvolveStageMgr>();
        evolveStage.playerRoot = NewObject("PlayerRoot", evolveGo.transform).transform;
        evolveStage.stageCamera = NewSideCamera("EvolveCamera", evolveGo.transform);
        evolveGo.AddComponent<EvolveChangeModule>().evolveStageMgr = evolveStage;
        evolveGo.SetActive(true);

        // ---- the lottery scene: the prestige window opens it, the rolled aniforms come in there ----
        GameObject lotteryGo = NewInactive("LotteryStage", root);
        LotteryMgr lotteryMgr = lotteryGo.AddComponent<LotteryMgr>();
        lotteryMgr.playerRoot = NewObject("PlayerRoot", lotteryGo.transform).transform;
        lotteryMgr.stageCamera = NewSideCamera("LotteryCamera", lotteryGo.transform);
        lotteryGo.AddComponent<LotteryModule>().lotteryMgr = lotteryMgr;
        lotteryGo.SetActive(true);

        // Shown by the Load_Stage step; FightDropController and the credit drops start with it.
        stage.HideStage();
    }

    /// <summary>
    /// The UI shell: the screen stack (ScreenFactory awake before TUIScreenMgr, one config a screen,
    /// its view under Resources/UI), the dialog effects, the
    /// notification markers, and ControllerMgr with its controllers. The controller's B button is
    /// the back key (HotKeys on this object).
    /// </summary>
    void BuildUI(Transform root)
    {
        GameObject ui = NewInactive("UI", root);
        // The screens go under the UI root, which carries the UI camera.
        GameObject uiRoot = NewObject("UI Root", ui.transform);
        uiRoot.AddComponent<Camera>();
        ui.AddComponent<ScreenFactory>().uiRoots = new GameObject[] { uiRoot };
        ui.AddComponent<NibiruObject>();
        TUIScreenMgr screenMgr = ui.AddComponent<TUIScreenMgr>();
        List<UIObjects.UIScreenCfg> screens = new List<UIObjects.UIScreenCfg>();
        foreach (UIObjects.UIScreen screen in Enum.GetValues(typeof(UIObjects.UIScreen)))
        {
            if (screen != UIObjects.UIScreen.None)
            {
                screens.Add(new UIObjects.UIScreenCfg { name = screen.ToString(), screen = screen, prefabName = "UI/" + screen, screenElements = new UIObjects.UIScreen[0] });
            }
        }
        screenMgr.screens = screens.ToArray();
        screenMgr.navigationCfgs = new TUIScreenMgr.NavigationCfg[0];
        ui.AddComponent<UIObjects>();
        ui.AddComponent<TouchFilterMgr>();
        DialogPopEffect popEffect = ui.AddComponent<DialogPopEffect>();
        popEffect.showEffect = new CommonEffectCfg { time = 0.15f, param1 = 0.5f, param2 = 1.1f };
        popEffect.showEffect2 = new CommonEffectCfg { time = 0.1f, param1 = 1.1f, param2 = 1f };
        popEffect.hideEffect = new CommonEffectCfg { time = 0.15f, param1 = 1f, param2 = 0.5f };
        popEffect.alphaEffect = new CommonEffectCfg();
        ui.AddComponent<TransitionEventMgr>();
        ui.AddComponent<NotificationMgr>().items = new NotificationMgr.NotificationItem[0];
        ui.SetActive(true);

        // ControllerMgr gathers its controllers in Awake and keeps its own object over scene loads.
        GameObject controllers = NewInactive("ControllerMgr", null);
        controllers.AddComponent<ControllerMgr>();
        NewObject("IOSController", controllers.transform).AddComponent<IOSController>();
        NewObject("TouchScreenController", controllers.transform).AddComponent<TouchScreenController>();
        controllers.SetActive(true);

        gameObject.AddComponent<HotKeys>().messageB = "OnAndroidBack";
    }

    static GameObject NewObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Inactive until its components and their values are set (see BuildScene).
    /// </summary>
    static GameObject NewInactive(string name, Transform parent)
    {
        GameObject go = NewObject(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The camera of a stage beside the fight (evolve, lottery): off until that stage shows.
    /// </summary>
    static GameObject NewSideCamera(string name, Transform parent)
    {
        GameObject go = NewInactive(name, parent);
        go.transform.localPosition = new Vector3(0f, 1.5f, -4f);
        go.AddComponent<Camera>();
        return go;
    }

    static Transform NewEnemyRoot(string name, Transform parent, Vector3 position)
    {
        Transform t = NewObject(name, parent).transform;
        t.localPosition = position;
        t.localEulerAngles = new Vector3(0f, -90f, 0f);
        return t;
    }

    static void AddShake(GameObject go, string tweenName, Vector3 amount, float time)
    {
        iTweenEvent shake = go.AddComponent<iTweenEvent>();
        shake.tweenName = tweenName;
        shake.type = iTweenEvent.TweenType.ShakePosition;
        shake.Values["amount"] = amount;
        shake.Values["time"] = time;
    }

    static iTweenEvent AddMove(GameObject go, float time, string onComplete)
    {
        iTweenEvent move = go.AddComponent<iTweenEvent>();
        move.type = iTweenEvent.TweenType.MoveTo;
        move.Values["easetype"] = "linear";
        if (time > 0f)
        {
            move.Values["time"] = time;
        }
        if (onComplete != null)
        {
            move.Values["oncomplete"] = onComplete;
        }
        return move;
    }

    /// <summary>
    /// A dropped credit, crystal or chip: physics, its collider, and the flight to its counter.
    /// </summary>
    static GameObject NewDrop(string name, Transform parent)
    {
        GameObject go = NewObject(name, parent);
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        iTweenEvent fly = AddMove(go, 0.8f, "OnTweenFinished");
        go.AddComponent<FightDropSoft>().tweenEvent = fly;
        return go;
    }

    static iTweenPath NewPath(string name, Transform parent, params Vector3[] nodes)
    {
        iTweenPath path = NewObject(name, parent).AddComponent<iTweenPath>();
        path.pathName = name;
        path.nodes = new List<Vector3>(nodes);
        return path;
    }

    /// <summary>
    /// The drone controller that FightDropController instantiates under dropEventRoot: its drone,
    /// the drones without an ad, their flight paths and what they drop.
    /// </summary>
    static GameObject NewDroneController(Transform prefabs, GameObject credit, GameObject crystal, GameObject chips)
    {
        GameObject drone = NewObject("Drone", prefabs);
        drone.AddComponent<BoxCollider>();
        drone.AddComponent<DroneClick>();
        AddMove(drone, 0f, "MoveFinished");

        GameObject droneBody = NewObject("DroneWithoutAdBody", prefabs);
        droneBody.AddComponent<BoxCollider>();
        droneBody.AddComponent<DroneWithoutADClick>();

        GameObject droneWithoutAd = NewObject("DroneWithoutAd", prefabs);
        droneWithoutAd.AddComponent<DroneWithoutAd>().dron = droneBody;
        AddMove(droneWithoutAd, 0f, null);

        GameObject go = NewObject("DroneController", prefabs);
        DronePathController controller = go.AddComponent<DronePathController>();
        controller.dronObj = drone;
        controller.dronRoot = NewObject("DroneRoot", go.transform);
        controller.dronWithoutAd = droneWithoutAd;
        controller.dronRootWithoutAd = NewObject("DroneWithoutAdRoot", go.transform);
        controller.droneBoomEffect = NewObject("DroneBoomEffect", prefabs);
        controller.actorSpeed = 4f;
        controller.creditPrefab = credit;
        controller.crystalPrefab = crystal;
        controller.dnaPrefab = chips;
        controller.dropSoftRoot = NewObject("DropSoftRoot", go.transform);

        // Across the sky in front of the stage camera.
        controller.actorPaths = new iTweenPath[]
        {
            NewPath("DronePath1", go.transform, new Vector3(-8f, 3f, 2f), new Vector3(0f, 3.5f, 2f), new Vector3(8f, 3f, 2f)),
            NewPath("DronePath2", go.transform, new Vector3(8f, 2.5f, 2f), new Vector3(0f, 3f, 2f), new Vector3(-8f, 2.5f, 2f)),
        };
        controller.leavePaths = new iTweenPath[]
        {
            NewPath("DroneLeavePath1", go.transform, new Vector3(0f, 3f, 2f), new Vector3(0f, 8f, 2f)),
        };
        controller.droneWihoutAdPaths = new iTweenPath[]
        {
            NewPath("DroneWithoutAdPath1", go.transform, new Vector3(-8f, 2f, 2f), new Vector3(8f, 3f, 2f)),
            NewPath("DroneWithoutAdPath2", go.transform, new Vector3(8f, 2f, 2f), new Vector3(-8f, 3f, 2f)),
            NewPath("DroneWithoutAdPath3", go.transform, new Vector3(-8f, 3.5f, 2f), new Vector3(8f, 2.5f, 2f)),
            NewPath("DroneWithoutAdPath4", go.transform, new Vector3(8f, 3.5f, 2f), new Vector3(-8f, 2.5f, 2f)),
            NewPath("DroneWithoutAdPath5", go.transform, new Vector3(-8f, 2.5f, 2f), new Vector3(8f, 3.5f, 2f)),
        };
        return go;
    }

    #endregion

    #region the start

    IEnumerator StartGame()
    {
        StartFightTask task = new StartFightTask(null);
        ScreenLoading.task = task;
        TUIScreenMgr.Instance.SwitchScreen(UIObjects.UIScreen.ScreenLoading);

        // Load_Init
        LogStep(task);
        if (!NotSupportedDevicesMgr.IsDeviceSupported())
        {
            CLog.LogError("GameCore: this device is not supported: " + SystemInfo.deviceModel);
            Exit();
            yield break;
        }
        LogoImgMgr.DisplayLogo(true);
        CLog.Log("GameCore: user " + PlayerDataMgr.Instance.UserId + ", language " + Localization.language);
        task.Next();
        yield return null;

        // Load_UpdateResource: the bundles from the asset server that common_params AssetAddress
        // names (read before the tables may change); with none, from StreamingAssets. The updater
        // itself skips the first-run initialization once ResourceInitialized is stored.
        LogStep(task);
        CommonParamCfg settings = new CommonParamCfg();
        settings.Load("chaos", "common_params");
        string assetAddress = settings.GetString("AssetAddress");
        if (assetAddress == null)
            assetAddress = string.Empty;
        ResourceUpdater updater = ResourceUpdater.Create();
        TUIScreenMgr.Instance.SwitchScreen(UIObjects.UIScreen.Initializing);
        bool updateFailed = false;
        yield return StartCoroutine(updater.DoResourceUpdate(assetAddress, string.Empty, true, () => updateFailed = true));
        TUIScreenMgr.Instance.SwitchScreen(UIObjects.UIScreen.ScreenLoading);
        if (updateFailed)
        {
            CLog.LogError("GameCore: the resource update failed");
            Exit();
            yield break;
        }
        CLog.Log("GameCore: resources updated from " + (assetAddress.Length == 0 ? "StreamingAssets" : assetAddress)
            + ", manifest " + (updater.CurrentVersion == null ? "built in" : updater.CurrentVersion));
        task.Next();
        yield return null;

        // Load_Settings: no settings are stored; sound effects are on.
        LogStep(task);
        SoundEffectsSettingState.soundEffectsOn = true;
        task.Next();
        yield return null;

        // Load_Modules
        LogStep(task);
        ModuleMgr.Instance.LoadModules();
        task.Next();
        yield return null;

        // Load_FX
        LogStep(task);
        EffectModule.Instance.LoadFX();
        task.Next();
        yield return null;

        // Load_SFX
        LogStep(task);
        EffectModule.Instance.LoadSFX();
        task.Next();
        yield return null;

        // Load_Player: with no saved aniform, PlayerDataMgr picks one of group 0 from player_aniform_select.
        LogStep(task);
        PlayerStageMgr.loadType = LoadType.ByGame;
        FightMgr.Instance.LoadAndInitPlayer();
        // Only this load applies the saved specials; a later one (the evolve) keeps the running ones.
        PlayerStageMgr.loadType = LoadType.RELIVE;
        CLog.Log("GameCore: player aniform " + PlayerDataMgr.Instance.MonsterId + ", stage " + PlayerDataMgr.Instance.currentStage);
        task.Next();
        yield return null;

        // Load_Arena
        LogStep(task);
        AsyncOperation arena = FightMgr.Instance.UpdateArena();
        if (arena != null)
        {
            yield return arena;
        }
        task.Next();
        yield return null;

        // Load_Stage
        LogStep(task);
        FightMgr.Instance.StartFight();
        FightMgr.Instance.LoadAndInitStage();
        m_fightStage.ShowStage();
        task.Next();

        FightRuntime enemy = FightMgr.Instance.enemy;
        CLog.Log("GameCore: fight started (" + FightMgr.Instance.GetState() + "), opponent "
            + m_fightStage.CurrentEnemy.monsterCfg.monsterId + " HP " + enemy.CurrentHP);

        TUIScreenMgr.ReturnToMainMenu();
        // A new player chooses the first aniform in the lottery (UILottery's welcome and free roll);
        // a game left in the lottery goes back to it (UILottery.isLotteryFirstLoad).
        if (PlayerDataMgr.Instance.firstPlayStage == 0 || PlayerDataMgr.Instance.isLottering)
        {
            UILottery.isLotteryFirstLoad = true;
            LotteryModule.Instance.lotteryMgr.OpenLotteryModule();
        }
        if (onGameStart != null)
        {
            onGameStart();
        }

    }

    static void LogStep(StartFightTask task)
    {
        CLog.Log("GameCore: " + task.Description);
    }

    #endregion
}
