/*
 * Publishes its assigned texture through a static property on Awake, then destroys its own
 * GameObject.
 */
using UnityEngine;

public class BRDFTextureSelector : MonoBehaviour
{
    private static Texture s_currentTexture;
    public static Texture CurrentTexture { get { return s_currentTexture; } }
    public Texture texture;
	private void Awake()
	{
        s_currentTexture = texture;

        GameObject.Destroy(this.gameObject);
    }
}
