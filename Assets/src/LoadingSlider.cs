/*
 * Animates a loading bar's mark toward a new progress value with an iTween tween and starts the
 * black loading animation when the tweened value reaches 1. The instance last woken is exposed
 * statically; enabling resets the stored value to 0 and disabling puts the mark back at its left
 * end.
 */
using UnityEngine;

public class LoadingSlider : MonoBehaviour {

    private static LoadingSlider s_instance;

    public static LoadingSlider Instance
    {
        get { return s_instance; }
    }

    private Transform m_foreground;
    private Transform m_mark;

    private void Awake()
    {
        s_instance = this;

        m_foreground = this.transform.FindChild("Foreground");
        m_mark = this.transform.FindChild("Mark");
    }

    float m_sliderValue;
    public float sliderValue{
        set{
            if(m_sliderValue != value){
                ChangeSliderValue(value);
            }
        }

        get{
            return m_sliderValue;
        }
    }

    void ChangeSliderValue(float val){
        // Tweens from the old value to the new one over 0.5 s, calling UpdateSlider each step,
        // while m_sliderValue takes the target at once.
        iTween.ValueTo(gameObject, iTween.Hash("from", m_sliderValue, 
                                               "to", val,
                                               "time", 0.5f, 
                                               "easetype", iTween.EaseType.easeOutQuad, 
                                               "onupdate", "UpdateSlider"));
        m_sliderValue = val;
    }

    void UpdateSlider(float val) {
        // Maps 0..1 onto x from -375 to 375: 0.5 gives 750 × 0.5 − 375 = 0.
        m_mark.localPosition = new Vector3((800 - 50) * val - 375, m_mark.localPosition.y, m_mark.localPosition.z);
        if (val == 1)
            LoadingAnimMgr.Instance.startLoadingBlackAnim();
    }

    void OnDisable()
    {       
        m_mark.localPosition = new Vector3(-375, m_mark.localPosition.y, m_mark.localPosition.z);
    }

    void OnEnable(){
        m_sliderValue = 0;
    }
		
}
