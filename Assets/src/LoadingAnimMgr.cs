using UnityEngine;

/// <summary>
/// The loading screen's black transition: the black mask fades in when the loading slider is full.
/// </summary>
public class LoadingAnimMgr : MonoBehaviour
{
    private static LoadingAnimMgr s_instance;

    public static LoadingAnimMgr Instance
    {
        get { return s_instance; }
    }

    public GameObject blackMask;

    public float duration = 0.5f;

    void Awake()
    {
        s_instance = this;
    }

    public void startLoadingBlackAnim()
    {
        if (blackMask == null)
            return;

        NGUITools.SetActive(blackMask, true);
        TweenAlpha.Begin(blackMask, duration, 1f);
    }
}
