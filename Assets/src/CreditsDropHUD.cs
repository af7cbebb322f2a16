/*
 * Spawns a floating copy of a label that shows a credit amount at a world position, then moves it
 * up and fades it out. The copy's OnTwenFinished component is notified when the fade ends.
 */
using UnityEngine;

public class CreditsDropHUD : MonoBehaviour
{

    public UILabel hudLabel;

    public float scale = 2.5f;

    public void StartAppearHUD(Vector3 wordPosition, double creditCount)
    {
        hudLabel.text = GameParse.UnitStringFromDouble(creditCount);

        // The text is set on the template before cloning, so the clone carries it.
        GameObject labelObj = NGUITools.AddChild(gameObject, hudLabel.gameObject);

        Transform labelTransform = labelObj.transform;
        labelTransform.position = wordPosition;
        labelTransform.localRotation = Quaternion.identity;
        labelTransform.localScale = Vector3.one * scale;
        NGUITools.SetActive(labelObj, true);

        TweenPosition.Begin(labelObj, 1.3f, labelObj.transform.localPosition + Vector3.up * 200);

        TweenAlpha alphaTween = TweenAlpha.Begin(labelObj, 1, 0);
        alphaTween.delay = 0.2f;

        EventDelegate dele = new EventDelegate(labelObj.GetComponent<OnTwenFinished>(), "OnFinished");
        dele.oneShot = true;
        alphaTween.onFinished.Add(dele);
    }
}
