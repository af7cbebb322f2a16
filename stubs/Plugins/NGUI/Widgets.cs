// Stand-in for NGUI: the widgets, panel, atlas and root; they hold their values (nothing is drawn).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>An anchor side; the stand-in has no layout, so what it is set to is not kept.</summary>
    public class AnchorPoint
    {
        public void Set(Transform target, float relative, float absolute)
        {
        }
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    /// <summary>NGUI re-reads the anchor targets here; the stand-in has no layout to update.</summary>
    public void ResetAnchors()
    {
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth = 0;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
}

public class UIBasicSprite : UIWidget
{
    public bool invert = false;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    /// <summary>The atlas entry of spriteName, or null without an atlas.</summary>
    public UISpriteData GetAtlasSprite()
    {
        return atlas != null ? atlas.GetSprite(spriteName) : null;
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    private float m_alpha = 1f;

    public int depth = 0;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 clipRange = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipSoftness = new Vector2(4f, 4f);

    public override float alpha
    {
        get { return m_alpha; }
        set { m_alpha = Mathf.Clamp(value, 0f, 1f); }
    }
}

public class UISpriteData
{
    public int width;
    public int height;
}

/// <summary>The atlas has no sprite list here: every named sprite exists, 100 by 100.</summary>
public class UIAtlas : MonoBehaviour
{
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        UISpriteData data = new UISpriteData();
        data.width = 100;
        data.height = 100;
        return data;
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    /// <summary>No frames are shown in the stand-in.</summary>
    public void ResetToBeginning()
    {
    }
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset = Vector2.zero;
}

public class UIRoot : MonoBehaviour
{
    public int activeHeight
    {
        get { return 720; }
    }
}
