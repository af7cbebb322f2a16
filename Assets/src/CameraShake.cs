/*
 * Runs a damped back-and-forth shake configured by an argument table, then calls back. StartShake
 * adds the component and reads the table. After the delay, each Play step uses NGUI TweenPositions
 * to move to an offset of alternating sign and back, and the finish of the back tween calls Play
 * again, so steps chain until runningTime reaches time. Complete eases back to the start with
 * HOTween and sends the oncomplete message before removing the component.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CameraShake : MonoBehaviour
{

	private float runningTime;
	private float percentage;
	private float time;//震动咚咚咚持续时间
	private Vector3 initialPosition;
	private Vector3 shakeRange ;//震动幅度
	private float frequency;//震动频率
	private float delay; //延时事件
	public Hashtable args;
	bool isFirstPlay = false;
	private float swingSign = 1f;

	void Start()
	{
		Invoke ("Play", delay);;
	}

	void Play()
	{
		if(isFirstPlay)//初始化
		{
			initialPosition = transform.position;
			
			((UnityEngine.GameObject)args["onstarttarget"]).SendMessage((string)args["onstart"]);
			
		}
		isFirstPlay = false ;

		// Each step adds one period: frequency 4 gives a period of 0.25 s, so a time of 1 allows
		// steps at 0.25, 0.5 and 0.75 before 1.0 completes.
		runningTime += frequency ;
		
		if(runningTime < time)
			TweenUpdate();
		else
			Complete();
	}
	
	public static void StartShake(GameObject obj,Hashtable args)
	{
		CameraShake shake = obj.AddComponent<CameraShake>();
		shake.args = args;
		// Table values are unboxed as float, so they must be stored as floats; the period is the
		// inverse of the rate.
		shake.frequency = 1 / (float)args["frequency"] ;

		
		shake.shakeRange = new Vector3((float)args["x"],(float)args["y"],(float)args["z"]);
		shake.time = (float)args["time"] ;
		shake.delay = (float)args["delay"] ;
		shake.isFirstPlay = true ;
	}

	void TweenUpdate() {
		
		ApplyShakePositionTargets();
	
		UpdatePercentage();
	}

	void ApplyShakePositionTargets() {

		float value = 1f - percentage ;
		Vector3 pos ;

		float jitter = Random.Range(0.9f,1f) ;

		// The amplitude shrinks linearly with percentage and is randomly reduced by up to 10%.
		pos.x = shakeRange.x * value * swingSign * jitter;
		pos.y = shakeRange.y * value * swingSign * jitter;
		pos.z = shakeRange.z * value * swingSign * jitter;

		
		//shake下去
		TweenPosition shakeTween = TweenPosition.Begin (gameObject, frequency /2, initialPosition + pos);
		shakeTween.eventReceiver = gameObject;
		shakeTween.callWhenFinished = "BackToinitialPos";

		swingSign  *= -1 ;
	
	}

	void BackToinitialPos(UITweener tween) {
		//返回原始位置
		TweenPosition backTween = TweenPosition.Begin (tween.gameObject, tween.duration, initialPosition);
		backTween.eventReceiver = gameObject;
		backTween.callWhenFinished = "OnBackFinished";
	}
	
	
	void OnBackFinished(UITweener tween) {
		Play ();
	}

	void UpdatePercentage() {
		percentage = runningTime / time;
	}
	
	void Complete()
	{
		HOTween.To (gameObject.transform, frequency /2, "position", initialPosition) ;
		Invoke ("OnComplete", frequency /2);

	}
     void OnComplete()
	{
		((UnityEngine.GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
		Destroy(this);
	}
}
