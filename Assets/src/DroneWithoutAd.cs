/*
 * Spawns a drone model under this object and blows it up after autoBoomDelay seconds, or earlier
 * if StartBoom is called. The explosion scatters drops of the type and value given to Init, then
 * the object destroys itself seven seconds later. Init must run before the timer fires, because
 * StartBoom uses the controller it stores.
 */
using UnityEngine;

public class DroneWithoutAd : MonoBehaviour {
    
    public GameObject dron;
    GameObject dronObj;
    EconomicType m_type;
    double m_data;
    DronePathController droneController;

    public float autoBoomDelay=5f;

    public void Init(double data, EconomicType type, DronePathController controller){
        m_data = data;
        m_type = type;
        droneController = controller;
    }

    public void Start(){
        dronObj = NGUITools.AddChild(gameObject,dron);
        dronObj.transform.parent = transform;
        dronObj.transform.localPosition=Vector3.zero;
        dronObj.GetComponent<DroneWithoutADClick>().dron=this;
        Invoke("StartBoom" ,autoBoomDelay);
    }

    public void StartBoom(){
        // Cancelling the pending timed call means an early call is not followed by a second, timed
        // explosion.
        if (IsInvoking("StartBoom"))  CancelInvoke("StartBoom");

        iTween.Stop(gameObject);
		droneController.BommEffect(dronObj.transform);
		DroneDropType type=DroneDropType.SoftCurrency;
		// Any economic type other than DNA or hard currency drops soft currency.
		switch(m_type){
		case EconomicType.DNA:
			type=DroneDropType.DNA;
			break;
		case EconomicType.HardCurrency:
			type=DroneDropType.HardCurrency;
			break;
		case EconomicType.SoftCurrency:default:
			type=DroneDropType.SoftCurrency;
			break;
		}
		int creditCountLimit = m_data>8?8:(int)m_data;
		droneController.ScatterDropItems(null, m_data , 5, gameObject, type);
        Invoke("DestroyObj" ,7f);
    }

    public void DestroyObj(){
        Destroy(gameObject);
    }

    public void OnClick(){
    }
}
