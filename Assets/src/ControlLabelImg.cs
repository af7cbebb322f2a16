/*
 * Loads a language-specific control help image from Resources into a UI texture. Start marks the
 * component as started and loads the image, and later OnEnable calls reload it, so a language
 * change shows after re-enabling or after calling Localize directly.
 */
using UnityEngine; 

public class ControlLabelImg : MonoBehaviour
{
    public UITexture controlLabel;
    private string m_path;
    private string m_language;
    private bool m_stateStart = false;

    private void OnEnable()
    {
        if (m_stateStart)
            Localize();
    }
    void Start()
    {
        m_stateStart = true;
        Localize();
    }

    private void InitControlLabel()
    {
        Texture2D texture = Resources.Load(m_path, typeof(Texture2D)) as Texture2D;
        if (texture != null)
        {
            controlLabel.mainTexture = texture;
        }
    }

    private void InitPath()
    {
        m_language = Localization.language;
        // The path is a fixed prefix plus the current language; if no texture exists there, the
        // old image stays.
        m_path = "Images/Controls/ControlHelp_Amazon_" + m_language;
    }

    public void Localize()
    {
        InitPath();
        InitControlLabel();
    }
}
