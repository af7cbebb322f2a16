/*
 * Each frame, points this object straight down and moves it to the average position of its
 * non-null targets plus an offset. On platforms with shadow support it can instead switch itself
 * off.
 */
using UnityEngine;

public class ShadowProjector : MonoBehaviour
{ 
	static private Quaternion LookDownRotation = Quaternion.identity;

	public Transform[]	targets;
	public Vector3		offset;
	public bool 		disableIfSupportsShadows = true;

	static ShadowProjector()
	{
		LookDownRotation.SetLookRotation(new Vector3(0, -1, 0));
	}

	void Awake()
	{
		if(disableIfSupportsShadows && SystemInfo.supportsShadows)
		{
			gameObject.SetActive(false);
			return;
		}

		// Positions the object once in Awake, so it is already in place before the first Update.
		Update();
	}

	// Update is called once per frame
	void Update()
	{
		transform.rotation = LookDownRotation;
		transform.position = CaculateTargetPosition();
	}

	Vector3 CaculateTargetPosition()
	{
		if(targets.Length == 0)
		{
			return transform.position;
		}

		int valiedTargetCount = 0;
		Vector3 pos = Vector3.zero;

		foreach(Transform trans in targets)
		{
			if(trans == null)
			{
				continue;
			}
			pos += trans.position;
			++valiedTargetCount;
		}

		if(valiedTargetCount == 0)
		{
			return transform.position;
		}

		// Example: targets at (0,0,0) and (2,0,4) with offset (0,5,0) give (1,5,2). With no usable
		// target the object stays where it is and the offset is not added.
		return pos / valiedTargetCount + offset;
	}
}
