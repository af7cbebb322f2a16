/*
 * Holds editable shake settings (duration, delay, direction and rate) on a GameObject, labelled by
 * desc when printed.
 */
using UnityEngine;

public class CameraShakeCfg : MonoBehaviour
{
	public string desc = "Camera Shake" ;
	public float time;
	public float delay;
	public Vector3 shakeDirectiorn ;
	public float frequency ;
	
	#region override method
	
	public override string ToString ()
	{
		return "[Camera shake] " + desc;
	}
	
	#endregion
}
