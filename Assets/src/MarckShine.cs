/*
 * Pulses the attached UISprite's alpha between 0.4 and 1.0 by advancing a sine phase once per
 * frame.
 */
using UnityEngine;

public class MarckShine : MonoBehaviour {

    UISprite sprite;

    float parameter;

    public float changeInterval = 2f;

    void Start() {
        sprite = GetComponent<UISprite>();
    }

    void Update() {

        // The formula never reaches 0, so only an outside change to alpha 0 pauses the pulsing.
        if (sprite == null || sprite.alpha == 0) return;

        parameter += changeInterval;

        sprite.alpha = 0.3f * Mathf.Sin(parameter) + 0.7f;
    }

}
