/*
 * Singleton whose last awakened instance becomes Instance. It shows, hides, rotates and scales a
 * preview stage transform, and copies each scale change onto a back stage.
 */
using UnityEngine;

public class PreviewStage : MonoBehaviour {
	private static PreviewStage s_instance;
	public Transform stage;
	public Transform backStage;
	public GameObject stageTray;
	public Camera stageCamera;
	public float cameraDelay = 0.1f;

	public Vector2 loadingIndicatorOffset;

	public static PreviewStage Instance {
		get {
			return s_instance;
		}
	}

	private void Awake()
	{
		s_instance = this;
	}

	public bool IsVisible
	{
		get
		{
			// Reports this component's own object, not the stage object that ShowStage and
			// HideStage toggle.
			return gameObject.activeSelf;
		}
	}

	public void ShowStage(bool showTray)
	{
		if (stage == null)
		{
			return;
		}

		stage.gameObject.SetActive(true);
		if (showTray != stageTray.activeSelf)
		{
			stageTray.SetActive(showTray);
		}
	}

	public void HideStage()
	{
		if (stage == null)
		{
			return;
		}

		stage.gameObject.SetActive(false);
		if (stageTray.activeSelf)
		{
			stageTray.SetActive(false);
		}
	}

	public void ResetRotation()
	{
		SetRotation(Quaternion.identity);
	}

	public void SetRotation(Quaternion rotation)
	{
		stage.rotation = rotation;
	}

	public void Rotate(float angle)
	{
		// The angle is in radians and is turned about the stage's local up axis, so Mathf.PI / 2
		// turns 90 degrees.
		stage.Rotate(Vector3.up, Mathf.Rad2Deg * angle);
	}

	public void ResetScale()
	{
		stage.localScale = Vector3.one;
		backStage.localScale = stage.localScale;
	}

	public void Scale(float scale)
	{
		stage.localScale = Vector3.one * scale;
		backStage.localScale = stage.localScale;
	}
}
