/*
 * Drives the ad drone from its appearance to its reward. Awake builds one hidden drone,
 * DroneAppear flies it along a random path, and a tap calls StartBoom, which picks a drop, starts
 * the matching interstitial or video ad, and hides the drone behind a burst effect. The chosen
 * drop waits in m_lastDrop until an ad callback passes it to UseDrop, which scatters collectable
 * items at the drone's position. CreatMoreDrone separately launches a batch of ad-free drones that
 * share a soft-currency amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class DronePathController : MonoBehaviour {
   public enum DronState{
		Init,
		moving,
		levaing		
	}
	
    public GameObject dronObj;
	public GameObject dronRoot;
    
    public GameObject dronWithoutAd;
    public GameObject dronRootWithoutAd;
    
    public GameObject droneBoomEffect;
    public float boomEffectScale = 0.5f;
    
    private Transform actor;
    private iTweenEvent actorTween;
    public float actorSpeed = 1000f;
    
    public iTweenPath[] actorPaths;
    public iTweenPath[] leavePaths;
    public iTweenPath[] droneWihoutAdPaths;
    
    public float leaveSpeed = 0.1f;
	
	public GameObject creditPrefab;
	public GameObject crystalPrefab;
	public GameObject dnaPrefab;
	public int count = 12;
	public GameObject dropSoftRoot;
	public iTweenPath currentPath;
	private DronState mState;

	string creditNmaPre = "Credit_";

	/// <summary>
	/// The drop waiting for its ad to finish; it is cleared once paid out, so each drop rewards
	/// only once.
	/// </summary>
	private DropPrototype m_lastDrop;
	
	void Awake(){
        GameObject go = NGUITools.AddChild(dronRoot, dronObj);
        NGUITools.SetActive(go,false);
        actor = go.transform;
        actor.localScale = Vector3.one;
        actor.localPosition = Vector3.right*100;
        
        // Use iTweenEvent since the path might be changed in runtime.
        actorTween = go.GetComponent<iTweenEvent>();
        go.GetComponent<DroneClick>().pathController = this;
        // iTween sends its completion message to this controller instead of to the drone itself.
        actorTween.Values["oncompletetarget"] = gameObject;
    }

	void Start(){
		// The ad provider's event is static, so OnDestroy removes the handler to keep a destroyed
		// controller from being called.
		ADProvider.onVideoADPlayFinished += HandleOnADPlayFinished;
	}

    void OnDestroy() {
		ADProvider.onVideoADPlayFinished -= HandleOnADPlayFinished;
	}

    public void OnDisable() {
		TransformUtil.ClearChildren(dropSoftRoot.transform);
    }
    
    public void DroneAppear(){
	    if(!actor.gameObject.activeSelf) 
		NGUITools.SetActive(actor.gameObject,true);
        // With no paths, the drone is shown but never moves.
        if (actorPaths == null || actorPaths.Length == 0) {
            return;
        }
	    mState=DronState.moving;
        // Random select one path for DroneOnce
        actorTween.Values["speed"] = actorSpeed;
        int index =  Random.Range(0,actorPaths.Length);
        currentPath = actorPaths [index];
        actorTween.Values["path"] = currentPath.pathName;
        actorTween.Play();

    }
	
	public void MoveFinished(){
		mState = DronState.Init;
	}
	
	public void StartBoom(){
		OpenDrone();
		FightDropController.Instance.DronStartBoom();
		BommEffect(actor);
    }

	public void ForceStop(){
        iTween.Stop(actor.gameObject);
        NGUITools.SetActive(actor.gameObject,false);
	}

	public void OpenDrone(){
		DroneCfg cfg = ChaosModule.droneCfg;
		DropPrototype dropProto = cfg.GetRandomDropPrototype ();
		// When every row has been filtered out, nothing is rewarded, but StartBoom still plays the
		// burst and hides the drone afterwards.
		if (dropProto == null) {
			CLog.LogError("Can't find valid DropPrototype to drop");
			return;
		}

		m_lastDrop = dropProto;
		// For special drops this spawns the special before the ad text is built, because the
		// description reads its effect value from it.
		m_lastDrop.SpawnDroneSpecial();
		
		// adType 0 is an interstitial: the reward is paid through InterstitialAdCallBack, which is
		// handed to the message box, or paid at once when no interstitial is loaded.
		if(dropProto.adType == 0) {
			InterstitialADProviderMgr iADPmgr=ADModule.Instance.InterstitialADMgr;
			if (iADPmgr.IsADReady()) {
				MessageBox.Show(m_lastDrop.GetInterstitialADDesc(), InterstitialAdCallBack);
				iADPmgr.PlayAD();
			} else {
				InterstitialAdCallBack();
			}
			return;
		} else {
			// Any other adType asks the player first; the reward then comes only from the
			// video-finished event, and declining leaves m_lastDrop in place until the next
			// OpenDrone replaces it.
			MessageBox.Prompt(m_lastDrop.GetVideoADDesc(),AdPlayPromoteResult,false);
		}
	}

	public void InterstitialAdCallBack() {
		UseLastDrop();
		
		InterstitialADProviderMgr iADPmgr=ADModule.Instance.InterstitialADMgr;
		iADPmgr.LoadInterstitialAD();
	}

	private void AdPlayPromoteResult(bool yes) {
		if (!yes) return;
		
		VideoADProviderMgr vADPmgr=ADModule.Instance.VideoADMgr;
		
		vADPmgr.PlayAD();
	}

	private void HandleOnADPlayFinished(){
		UseLastDrop();
	}

	private void UseLastDrop() {
		if (m_lastDrop != null) {
			UseDrop(m_lastDrop);
			m_lastDrop = null;
		}
	}

	/// <summary>
	/// Use applies the reward and returns its amount, which sets how many items appear: soft
	/// currency is split over the count field, hard currency gives one item per unit, DNA gives a
	/// single item, and a special spawns none.
	/// </summary>
	private void UseDrop(DropPrototype drop){
	    double rewardAmount = drop.Use();
		DroneDropType type=drop.type;
		dropSoftRoot.transform.position=actor.position;
		switch(type){
		case DroneDropType.SoftCurrency:
		    ScatterDropItems(drop, rewardAmount, count, dropSoftRoot,type);
			break;
		case DroneDropType.HardCurrency:
		    ScatterDropItems(drop, rewardAmount, (int)rewardAmount, dropSoftRoot, type);
			break;
		case DroneDropType.DNA:
		    ScatterDropItems(drop, rewardAmount, 1, dropSoftRoot,type);
			break;
		case DroneDropType.Special:
			break;
		}
	}
	
	public void BommEffect(Transform trans ){
		iTween.Stop(trans.gameObject);
		
		GameObject effect = NGUITools.AddChild(trans.parent.gameObject, droneBoomEffect);
		Transform t = effect.transform;
        t.position = trans.position;
        t.localScale = Vector3.one * boomEffectScale;
		NGUITools.SetActive(effect,true);
		
		NGUITools.SetActive(trans.gameObject,false);
	}
	
	public void ScatterDropItems (DropPrototype dropPrototype, double total, int objCount, GameObject root, DroneDropType type) {
		GameObject dropObject = null;
		float itemScale = 1f;
		
		switch (type) {
			case DroneDropType.SoftCurrency:
				dropObject = creditPrefab;
				itemScale = GameConst.CREDIT_SCALE;
				break;
			case DroneDropType.HardCurrency:
				dropObject = crystalPrefab;
				itemScale = GameConst.CRYSTAL_SCALE;
				break;
			case DroneDropType.DNA:
				dropObject = dnaPrefab;
				itemScale = 5f;
				break;
		}
		
        // There are never more items than whole units of reward: a total of 5 with objCount 12
        // gives 5 items, and a total that rounds to 0 spawns nothing.
        if (total < objCount) 
        {
            objCount = Mathf.RoundToInt((float)total);
        }
		
        double valuePerItem = total / objCount;
        // Each item is worth at least 1; for example, 120 spread over 12 items gives 10 each.
        valuePerItem = valuePerItem < 1 ? 1 : valuePerItem;
		
        for (int i = 0; i < objCount; i++) 
        {
            GameObject go = NGUITools.AddChild(root, dropObject); 
            go.name = creditNmaPre + i.ToString();
            Transform t = go.transform;
            t.localPosition = new Vector3 (Random.Range (-0.15f, 0.15f), 0, Random.Range (-0.15f, 0.15f));
            t.localScale = Vector3.one * itemScale;
            
            FightDropSoft dropsoft = go.GetComponent<FightDropSoft>();
            dropsoft.economicData = valuePerItem;
		    dropsoft.dropType = type;
		    dropsoft.from = DropFrom.Dron;
			dropsoft.dropPrototype = dropPrototype;
			
			go.SetActive(true);
        }
	}

	/// <summary>
	/// The local count shadows the field of the same name. Soft currency is split evenly over five
	/// drones, so 1000 gives 200 each. Paths are drawn without repeats and the pool refills once it
	/// is used up, so with three paths the fourth and fifth drones reuse them.
	/// </summary>
	public void CreatMoreDrone(double soft){
		int count = 5;
		List<iTweenPath> paths = new List<iTweenPath>(droneWihoutAdPaths);
		double softPerDrone = soft / count;
		do{
			count--;
			if(paths.Count==0)
				paths = new List<iTweenPath>(droneWihoutAdPaths);
			// With no paths configured, the loop ends before any drone is spawned.
			if (paths.Count==0)
                break;
			int index = Random.Range(0,paths.Count);
			iTweenPath tmpPath  = paths[index];
			paths.RemoveAt (index);
			
			GameObject go = NGUITools.AddChild(dronRootWithoutAd, dronWithoutAd);
			NGUITools.SetActive(go,true);
			
			DroneWithoutAd dro = go.GetComponent<DroneWithoutAd>();
			dro.Init (softPerDrone, EconomicType.SoftCurrency, this);
			
			iTweenEvent te = go.GetComponent<iTweenEvent>();
            te.Values["oncompletetarget"] = go;
            te.Values["speed"] = actorSpeed;
            te.Values["path"] = tmpPath.pathName;
            te.Play();
		}while(count>0);
	}
}
