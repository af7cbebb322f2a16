/*
 * Slides this object 100 units up in local space while fading it out over destoryTween seconds,
 * then destroys it once the fade ends.
 */
using UnityEngine;

public class TweenCallBack : MonoBehaviour {

	public float destroyDelay = 0.3f;
	public float destoryTween =0.5f;

	public void OnFinished(){
		TweenPosition.Begin (gameObject, destoryTween, gameObject.transform.localPosition + Vector3.up * 100);

		TweenAlpha ta = TweenAlpha.Begin (gameObject, destoryTween, 0);
		ta.eventReceiver = gameObject;
		// The tween calls this method by name on eventReceiver, so renaming DestroyGameobj
		// requires changing this string too.
		ta.callWhenFinished = "DestroyGameobj";
	}

	public void DestroyGameobj(){
		DestroyObject (gameObject);
	}
}
