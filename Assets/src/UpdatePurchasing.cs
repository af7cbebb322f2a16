/*
 * Spins updateTransform while enabled, turning it 60 degrees about z every updateRotate seconds,
 * which is 300 degrees per second at the default 0.2.
 */
using UnityEngine;

public class UpdatePurchasing : MonoBehaviour
{
    public Transform updateTransform;
    public float updateRotate = 0.2f;
    int parameter = 0;

    void OnEnable ()
    {
        parameter = 0;
        // Cancelling first leaves only one repeating call after each enable.
        OnDisable ();

        InvokeRepeating ("InvokeUpdate", 0, this.updateRotate);
    }

    void OnDisable ()
    {
        if (IsInvoking ("InvokeUpdate"))
            CancelInvoke ("InvokeUpdate");
    }

    void InvokeUpdate ()
    {
        updateTransform.Rotate (Vector3.forward * 60);
    }
}
