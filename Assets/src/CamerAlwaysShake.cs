/*
 * Keeps a transform shaking around a rest point until told to stop, then fades the shake out over
 * a given time and removes itself. StartAlwaysShake adds the component, and a repeating invoke
 * uses HOTween to move to a random offset and back each period. Update re-reads the rest point
 * whenever no tween is running. StopAlwaysShake starts the fade, in which percentage grows from 0
 * to 1 and scales the offsets down.
 */
using UnityEngine;
using Holoville.HOTween;

public class CamerAlwaysShake : MonoBehaviour
{
	/// <summary>
	/// Static, so shakers on several objects share and overwrite one rest point.
	/// </summary>
	private static Vector3 initialPosition;
	private Vector3 shakeRange ;
	private float frequency;
	private bool isShake;

	private float percentage;
	private float time;
	private float swingSign = 1f;
	private float startTime ;

	void Start()
	{
		startTime = Time.time ;
		initialPosition = transform.position;
		// frequency is the period in seconds between shakes, not a rate.
		InvokeRepeating("ApplyShakePositionTargets", 0f, frequency);
	}
	void Update ()
	{
		if(!HOTween.IsTweening(transform))
		initialPosition = transform.position ;
		if(!isShake)
		Complete ();
	}

	public static void StartAlwaysShake(GameObject obj,Vector3 direction,float shakeFrequency)
	{
		CamerAlwaysShake shake = obj.AddComponent<CamerAlwaysShake>();
		shake.frequency = shakeFrequency;
		shake.shakeRange = direction ;
		shake.isShake = true ;
	}

	void ApplyShakePositionTargets()
	{
		float value = 1f -percentage ;
		Vector3 pos ;
		pos.x = Random.Range(-shakeRange.x,shakeRange.x) * swingSign * value;
		pos.y = Random.Range(-shakeRange.y,shakeRange.y) * swingSign * value;
		pos.z = Random.Range(-shakeRange.z,shakeRange.z) * swingSign * value;
		HOTween.To(gameObject.transform, frequency /2, "position", initialPosition +  pos);
		Invoke("BackToInitialPosA",frequency /2);
		swingSign  *= -1 ;
	}

	public static void StopAlwaysShake(GameObject obj,float time)
	{
		CamerAlwaysShake shake = obj.GetComponent<CamerAlwaysShake>();
		if(shake == null) return;
		shake.isShake = false ;
		shake.time = time ;
		shake.startTime = Time.time ;
	}

	void Complete()
	{
		percentage = (Time.time - startTime) /time ;
		if(percentage >= 1f)
		Destroy(this);
		
	}

	void BackToInitialPosA() {
		HOTween.To(gameObject.transform, frequency /2, "position", initialPosition);
	}
}
