/*
 * Plays the tap sound, then passes a tap on an ad-free drone to its DroneWithoutAd's StartBoom.
 */
using UnityEngine;

public class DroneWithoutADClick : MonoBehaviour {
	public DroneWithoutAd dron;
	
	public void OnClick(){
		PlaySound.PlaySFX_DronTap();
		dron.StartBoom();
	}
}
