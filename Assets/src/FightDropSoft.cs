/*
 * One collectable drop. It is thrown by its stored force. After a configured delay, or when
 * forced, it plays a sound, builds an iTween path from its position to the matching UI target held
 * by FightDropController, and flies along it with physics off. When the flight ends, it credits
 * its value according to its drop type and destroys itself and its path. Landing state spreads
 * between drops that touch, and only landed drops react to the tap filter collider. Static
 * callbacks announce when a flight starts and when a non-soft-currency flight ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class FightDropSoft : MonoBehaviour
{

    
    /// <summary>
    /// Shared by all drops; -1 means the delay has not yet been read from config.
    /// </summary>
    static float appearTime=-1;
    public double economicData;
    /// <summary>
    /// Incremented for each flight so every path gets its own name for iTween to look up.
    /// </summary>
    static double pathNameCounter = 1;
    public iTweenEvent tweenEvent;


    public static System.Action<DroneDropType, double, Vector3,DropFrom> onDropItemCollection;
	
    public static System.Action<DropPrototype, DroneDropType, double, DropFrom> onDropMoveFinished;
    public DroneDropType dropType;
    public DropFrom from;
    public DropPrototype dropPrototype;

    public Vector3 force;
    GameObject pathObj;

    public bool onLand;
    /// <summary>
    /// When false, Start skips the throw.
    /// </summary>
    public bool forceEnable=true;

    public List<FightDropSoft> dropCollisionList = new List<FightDropSoft>();

    public void Start()
    {
        
        if(forceEnable)
            this.GetComponent<Rigidbody>().AddForce(force);
    }

    public void OnEnable()
    {
        if (appearTime == -1) {
			appearTime = ChaosModule.commonParamCfg.GetFloat ("DropItemAppearTime");	
		}
        // Each enable schedules the flight after the shared delay.
        Invoke("StartEffect",appearTime);
    }

    void StartEffect()
    {
        // Cancels the timed call so that a forced start is not followed by a second one.
        if (IsInvoking("StartEffect")) CancelInvoke("StartEffect");

        switch (dropType)
        {
            case DroneDropType.SoftCurrency:
                PlaySound.PlaySFX_CreditGain();
                break;
            case DroneDropType.HardCurrency: 
                 PlaySound.PlaySFX_CrystalGain();
                break;
            case DroneDropType.DNA:
                PlaySound.PlaySFX_ChipGain();
                break;
        }



        // Soft currency and any other type fly to the credit target; hard currency and DNA replace
        // it with their own targets.
        Vector3 nextPos = FightDropController.Instance.creditTargetPosition;
        if (dropType == DroneDropType.HardCurrency)
        {
            nextPos = FightDropController.Instance.crystalTargetPosition;
        }
        if (dropType == DroneDropType.DNA)
        {
            nextPos = FightDropController.Instance.chipsTargetPosition;
        }

        if (FightDropController.Instance != null)
        {
            GameObject pathPrefeb = FightDropController.Instance.pathObj;
            pathObj = NGUITools.AddChild(FightDropController.Instance.creditFlyPathRoot, pathPrefeb);
            iTweenPath path = pathObj.GetComponent<iTweenPath>();
            path.pathName = pathNameCounter.ToString();
            path.name = pathNameCounter.ToString();
            path.nodes[0] = transform.position;
            // The middle node sits halfway between start and target, shifted up to one unit
            // sideways in x so that the paths in a batch spread out.
            path.nodes[1] = new Vector3((transform.position.x + nextPos.x) / 2 + UnityEngine.Random.Range(-1f,1f), (transform.position.y + nextPos.y) / 2, (transform.position.z + nextPos.z) / 2);
            path.nodes[path.nodes.Count - 1] = nextPos;
            NGUITools.SetActive(pathObj, true);
            pathNameCounter++;

            // Gravity and the box collider are turned off so that physics does not fight the tween
            // or trigger landing during the flight.
            this.GetComponent<Rigidbody>().useGravity = false;
            this.GetComponent<BoxCollider>().enabled = false; 
            tweenEvent.Values["path"] = path.pathName;
            tweenEvent.Play();
        }

        // Listeners are told when the flight starts, with the drop's position at that moment.
        if (onDropItemCollection != null) onDropItemCollection(dropType, economicData,this.transform.position,from);

    }

    public void OnTweenFinished()
    {
        // Destroy takes effect at the end of the frame, so the crediting below still runs.
        Destroy(pathObj);
        Destroy(this.gameObject);

        switch (dropType)
        {
            case DroneDropType.SoftCurrency:

                GameEconomic.AddSoftCurrency(economicData);
                ScreenMainMgr.Instance.AddCreditsEffeect();

                break;
            case DroneDropType.HardCurrency:
                GameEconomic.AddHardCurrency(economicData);
                break;
            case DroneDropType.DNA:
                // DNA is tallied by its source; any other source adds nothing.
                if (from == DropFrom.Dron)
                {
                    PlayerDataMgr.Instance.droneDropChips += economicData;
                }
                else if (from == DropFrom.Aniform)
                {
                    PlayerDataMgr.Instance.championDropChips += economicData;
                }
                break;
        }

        // Soft currency gets no move-finished callback; the credits effect above shows its arrival
        // instead.
        if (dropType != DroneDropType.SoftCurrency)
        {
            if (onDropMoveFinished != null) onDropMoveFinished(dropPrototype, dropType, economicData, from);
        }
    }

    public void ForceComplete()
    {
        this.StartEffect();
    }
    public void ForceDestroy()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider collisionInfo){
       
        // Drops that are still falling ignore the tap filter.
        if(!onLand) return;
        FightDropColliderFilter colliderFilterItem = collisionInfo.GetComponent<FightDropColliderFilter>();
        if (colliderFilterItem != null)
        {
            this.ForceComplete();
        }
    }

    /// <summary>
    /// Touching the ground or any object that is not a drop marks this drop as landed, and so does
    /// touching a landed drop. Drops it touches are remembered so that landing can spread to them.
    /// Filter objects are ignored here.
    /// </summary>
    void OnCollisionEnter(Collision collisionInfo)
    {
        FightDropColliderFilter colliderFilter = collisionInfo.transform.GetComponent<FightDropColliderFilter>();
        if (colliderFilter != null) return;
        FightDropSoft drop = collisionInfo.transform.GetComponent<FightDropSoft>();
        if (drop != null && !dropCollisionList.Contains(drop))
        {
            if (drop.onLand)
            {
                this.OnTriggerLand();
            }
            dropCollisionList.Add(drop);
        }

        if (drop == null)
        {
            this.OnTriggerLand();
        }
       
    }
    void OnCollisionExit(Collision collisionInfo)
    {
        FightDropSoft drop = collisionInfo.transform.GetComponent<FightDropSoft>();
        if (drop != null && dropCollisionList.Contains(drop))
        {
            dropCollisionList.Remove(drop);
        }
    }

    /// <summary>
    /// Sets onLand once and then recurses into every remembered neighbour; the early return stops
    /// the spread from looping back through neighbours that list each other.
    /// </summary>
    public void OnTriggerLand()
    {
        if (onLand) return;
        onLand = true;
        foreach (FightDropSoft d in dropCollisionList)
        {
            d.OnTriggerLand();
        }
    }

}
