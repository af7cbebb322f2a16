/*
 * Destroys its own GameObject; FightInfo calls this when a damage number's fade tween ends.
 */
using UnityEngine;

public class OnTwenFinished : MonoBehaviour {

    public void OnFinished()
    {
        Object.Destroy(gameObject);
    }
}
