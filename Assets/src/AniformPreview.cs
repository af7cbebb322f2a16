/*
 * Shows one prototype's model: Show clears any previous model, rewinds the rotation tween, turns
 * the stage 180 degrees about Y and loads the model under MonsterModels. Disabling empties the
 * stage.
 */
using UnityEngine;
using static AniformCfg;

public class AniformPreview : MonoBehaviour
{
	public Transform stage;
	public TweenRotation tr;
	public Camera camera;

	public void Show(AniformPrototype aniform)
	{
		if(stage.childCount > 0)
		{
			TransformUtil.ClearChildren(stage);
		}

		if(tr != null)
		{
			tr.ResetToBeginning();
		}

		Quaternion quaternion;
		quaternion = new Quaternion();
		quaternion.eulerAngles = Vector3.up * 180;
		stage.localRotation = quaternion;

		ResourceLoader.Load(stage, "MonsterModels/" + aniform.GetMonsterModelPath());
	}

	public void OnDisable()
	{
		TransformUtil.ClearChildren(stage);
	}
}
