/*
 * Single-instance hub for fight drops. It passes FightMgr's soft currency and DNA drop events to
 * FightCreditDropEffect and schedules random drone appearances once the player reaches a
 * configured stage. It also turns screen taps into short-lived collider objects in the stage that
 * make landed drops fly off. It converts UI icon positions into stage-space points, which
 * FightDropSoft reads as flight targets. uiCamera is found by the first target-position call, and
 * taps do nothing until then.
 */
using UnityEngine;

public class FightDropController : MonoBehaviour {


    public static FightDropController Instance { get { return m_instance; } }
    static FightDropController m_instance;

    public GameObject droneControllerObj;
    DronePathController droneController;

    public GameObject dropEventRoot;

    public FightCreditDropEffect fightCreditDrop;

    public GameObject creditFlyPathRoot;

    public Camera stageCamera;

    int droneStartAppearStage;

    public void Awake()
    {
        // Set in Awake so that other objects' Start methods and drops can reach Instance; a later
        // instance replaces it.
        m_instance = this;
    }

    void Start()
    {
        UIFightBackground.OnSceneLoaded += OnSceneLoaded;
        FightMgr.OnSoftCurrencyDroped += OnOpponentDroped;
        FightMgr.OnDNADropped += OnDNADropped;
        TouchNotifier.OnFingerTouched += OnSreenClicked;
        DroneAppearController();
    }
    void OnDestroy()
    {
        UIFightBackground.OnSceneLoaded -= OnSceneLoaded;
        FightMgr.OnSoftCurrencyDroped -= OnOpponentDroped;
        FightMgr.OnDNADropped -= OnDNADropped;
        TouchNotifier.OnFingerTouched -= OnSreenClicked;
        // Also removes the stage-change handler, which is added only while the drone start stage
        // has not been reached.
        FightMgr.OnStageChanged -= HandleOnStageChanged;
    }

    void OnDisable()
    {
        // Disabling clears all live drops and their flight paths.
        ClearChild();
    }

    public void ClearChild()
    {
        TransformUtil.ClearChildren(fightCreditDrop.transform);
        TransformUtil.ClearChildren(creditFlyPathRoot.transform);
    }

    public void OnOpponentDroped(double dropSoft, FightMgr.DropReason dropReason)
    {

        if (fightCreditDrop == null) return;

        fightCreditDrop.StartFightDrop(dropSoft, dropReason, DroneDropType.SoftCurrency);
    }

    public void OnDNADropped(double data)
    {
        if (fightCreditDrop == null) return;

        fightCreditDrop.StartFightDrop(data, FightMgr.DropReason.EnemyDefeated, DroneDropType.DNA);
    }


    public void DroneAppearController()
    {

        GameObject temp = NGUITools.AddChild(dropEventRoot, droneControllerObj);
        droneController = temp.GetComponent<DronePathController>();
        droneStartAppearStage = ChaosModule.commonParamCfg.GetInt("DroneAppearStartStage");
        // Below the start stage, it waits for stage changes instead of scheduling a drone;
        // HandleOnStageChanged starts the cycle once the stage is reached.
        if (PlayerDataMgr.Instance.currentStage < droneStartAppearStage)
        {
            FightMgr.OnStageChanged += HandleOnStageChanged;
            return;
        }
        

        RandomAppear();

    }

    public void HandleOnStageChanged()
    {
        if (PlayerDataMgr.Instance.currentStage < droneStartAppearStage)
        {
            return;
        }
        // Unsubscribes before scheduling so that stage changes start the cycle only once.
        FightMgr.OnStageChanged -= HandleOnStageChanged;
        RandomAppear();
    }

    //间隔时间由策划配置出等长参数
    public void RandomAppear()
    {

        // Expects "min:max" in seconds; any other shape leaves no drone scheduled.
        string intevalStr = ChaosModule.commonParamCfg.GetString("DroneAppearInterval");


        string[] timerStrArray = intevalStr.Split(':');
        if (timerStrArray == null || timerStrArray.Length != 2) return;
        float minTimer = float.Parse(timerStrArray[0]);
        float maxTimer = float.Parse(timerStrArray[1]);
        double percentSkillAdd = Formular.DoublePercentToDouble(BuffVars.SkillTree_AddDroneChance);
		double targetTimer=UnityEngine.Random.Range(minTimer,maxTimer);
		//技能研究修正无人机出现概率
		targetTimer=targetTimer*(1d/(1d+percentSkillAdd));
        // Cancelling any pending call keeps at most one drone appearance scheduled.
        if (IsInvoking("InvertAppearDrone")) CancelInvoke("InvertAppearDrone");
		Invoke("InvertAppearDrone", (float)targetTimer);

    }
    //不确定间隔时间的方法调用，随机出现无人机，如果间隔时间改变是 配置直接调用的，就需要在无人机出来之后调用继续随机方法
    public void InvertAppearDrone()
    {
		//无人机出现条件
		if (PlayerDataMgr.Instance.currentStage < droneStartAppearStage)
        {
			//出现机器人的关卡并未打通时，监听关卡通过事件
			FightMgr.OnStageChanged += HandleOnStageChanged;
            return;
        }
        // Each appearance schedules the next one, so drones keep coming at random intervals.
        DroneAppear();
        RandomAppear();
    }

    public void DroneAppear()
    {
        if (droneController == null) return;
        droneController.DroneAppear();
    }

    void OnSceneLoaded()
    {
        if (droneController == null) return;
        droneController.ForceStop();
    }

    /// <summary>
    /// Spawns a drone at once and restarts the random interval, as long as the start stage has been
    /// reached.
    /// </summary>
    public static void ForceSetDroneAppearInterval()
    {
        m_instance.InvertAppearDrone();
    }

    public static void CreatMoreDrone(double soft)
    {
        m_instance.droneController.CreatMoreDrone(soft);
    }

    public delegate void OnDronBoomHandler();
    public static event OnDronBoomHandler onDronBoom;
    public void DronStartBoom()
    {
        if (onDronBoom != null)
        {
            onDronBoom();
        }
    }

    public void OnSreenClicked(bool isTap)
    {
        //判断触屏消息是否是触屏

        if (!isTap || uiCamera == null) return;
        // The touch is given in UI world space; the UI camera converts it to screen space, and it
        // is then cast into the stage.
        Vector3 touchPosition = uiCamera.WorldToScreenPoint(TouchNotifier.TouchPosion);
        Ray stageRay = stageCamera.ScreenPointToRay(touchPosition);
        RaycastHit hit;
        bool isHit = Physics.Raycast(stageRay, out hit);
		if (isHit) {
						Collider c = hit.collider;
						if (c != null) {
								DroneClick clickItem = c.gameObject.GetComponent<DroneClick> ();
								// Taps that land on either kind of drone spawn no filter object.
								if (clickItem != null)
										return;
								DroneWithoutADClick withOutAD = c.gameObject.GetComponent<DroneWithoutADClick> ();
								if (withOutAD != null)
										return;
						}
						Vector3 hitPosition = hit.point;
						GameObject dropRectangle = NGUITools.AddChild (fightCreditDrop.gameObject, dropColliderFilter);
						Transform rectT = dropRectangle.transform;
						// The filter is placed one unit back along z from the hit point, stretched
						// to a depth of 3.5 and turned to face the stage camera, so landed drops
						// near the tap touch it and fly off.
						rectT.position = hitPosition - Vector3.forward;
						rectT.localScale = new Vector3 (1, 1, 3.5f);
						rectT.LookAt (stageCamera.transform.position);

						NGUITools.SetActive (dropRectangle, true);
				}
    }

    public GameObject dropColliderFilter;
    public GameObject pathObj;
    public Vector3 creditTargetPosition = Vector3.zero;

    public Vector3 crystalTargetPosition = Vector3.zero;

    public Vector3 chipsTargetPosition = Vector3.zero;


    Camera uiCamera;
    public void SetCreditTargetPosition(Transform creditTransform)
    {
        creditTargetPosition = this.GetPosition(creditTransform);


    }
    public void SetCrystalTargetPosition(Transform labelPosition)
    {
        crystalTargetPosition = this.GetPosition(labelPosition);
    }

    public void SetChipsTargetPosition(Transform chispIcon)
    {
        chipsTargetPosition = this.GetPosition(chispIcon);
    }

    Vector3 GetPosition(Transform t)
    {
        Vector3 targetPosition = t.position;
        if (uiCamera == null)
        {
            uiCamera = t.GetComponentInParent<Camera>();
        }
        Vector3 screenPosition = uiCamera.WorldToScreenPoint(targetPosition);
        // The flight target is the point 13 units along the stage camera's ray through the icon's
        // screen position.
        return stageCamera.ScreenPointToRay(screenPosition).GetPoint(13);
    }


}
