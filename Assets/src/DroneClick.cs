/*
 * Plays the tap sound, then passes a tap on the drone to its path controller's StartBoom.
 */
using UnityEngine;

public class DroneClick : MonoBehaviour {
	public DronePathController pathController;
	
	public void OnClick(){
		PlaySound.PlaySFX_DronTap();
		pathController.StartBoom();
	}
}
