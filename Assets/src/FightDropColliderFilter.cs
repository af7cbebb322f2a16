/*
 * Destroys its own game object 0.1 seconds after Start, so it exists only briefly.
 */
using UnityEngine;

public class FightDropColliderFilter : MonoBehaviour {


    public void Start(){
        Invoke("DestoryObj",0.1f);
    }


    public void DestoryObj(){
        DestroyObject(gameObject);
    }
   
}
