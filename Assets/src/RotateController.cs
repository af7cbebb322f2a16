using UnityEngine;

/// <summary>
/// Spins around axis at speed degrees per second, in local space, starting after delay seconds.
/// </summary>
public class RotateController : MonoBehaviour
{
    public Vector3 axis = new Vector3(0, 1, 0);
    public float speed = 90;
    public float delay = 0;
    private bool m_started = false;

    // Use this for initialization
    void Start () {
        // Invoked by method name, so renaming BeginRotation stops the rotation without an error.
        Invoke("BeginRotation", delay);
    }

    // Update is called once per frame
    void Update () {
        if (!m_started) return;

        transform.Rotate(axis * Time.deltaTime * speed);
    }

    private void BeginRotation()
    {
        m_started = true;
    }
}
