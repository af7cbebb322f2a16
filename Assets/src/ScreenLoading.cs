/*
 * Shows the progress of the static task on a slider each frame, starting at zero; the last
 * instance to wake is exposed as Instance.
 */
using UnityEngine;

public class ScreenLoading : MonoBehaviour
{
    public static ITask task;
    public UISlider progressbar;

    static ScreenLoading m_instance = null;
    public static ScreenLoading Instance
    {
        get { return m_instance; }
    }

    public void Awake()
    {
        m_instance = this;
        progressbar.value = 0;
    }

    void Update()
    {
        if (task != null)
        {
            progressbar.value = task.Progress;
        }

    }
}
