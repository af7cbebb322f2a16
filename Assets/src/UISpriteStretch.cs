/*
 * Sizes a sprite to a padded share of the screen while keeping the atlas sprite's aspect ratio,
 * fitting first to width and then to height if the width fit is too tall.
 */
using UnityEngine;


[ExecuteInEditMode]
public class UISpriteStretch : MonoBehaviour
{
    UISprite sprite;
    
    /// <summary>
    /// Fractions of screen width and height the sprite may use; (1, 1) allows the whole screen.
    /// </summary>
    public Vector2 scalePadingPameter = Vector2.one;

    Vector2 m_spriteSize = Vector2.zero;

    /// <summary>
    /// Screen extent in UI units, centered on zero.
    /// </summary>
    Rect m_screenSize = new Rect();

    public void Awake()
    {
        
        sprite = GetComponent<UISprite>();
        if (sprite == null) return;
        UISpriteData sprite_data = sprite.GetAtlasSprite();
        if (sprite_data == null) return;
        m_spriteSize = new Vector2(sprite_data.width, sprite_data.height);

        UIRoot root = NGUITools.FindInParents<UIRoot>(this.gameObject);
        // Converts pixels to UI units using the UIRoot's active height; without a root, one pixel
        // counts as one unit.
        float halfUnitsPerPixel = root != null ? ((float)root.activeHeight / Screen.height * 0.5f) : 0.5f;

        m_screenSize.xMin = -Screen.width * halfUnitsPerPixel;
        m_screenSize.yMin = -Screen.height * halfUnitsPerPixel;
        m_screenSize.xMax = -m_screenSize.xMin;
        m_screenSize.yMax = -m_screenSize.yMin;

        ResizeSprite();
    }

    public void ResizeSprite()
    {
        if (sprite == null) return;

        Vector2 resizeScale = Vector2.zero;

        // Width-to-height ratio of the atlas sprite; a 200x100 sprite gives 2.
        float multiper = m_spriteSize.x / m_spriteSize.y;

        float resize_x = m_screenSize.width * scalePadingPameter.x;
        float resize_y = m_screenSize.height * scalePadingPameter.y;

        resizeScale.x = resize_x;
        resizeScale.y = resizeScale.x / multiper;

        // If the width fit is too tall, the size is fitted to the height instead: a 1000x500 area
        // with ratio 1 gives 1000x1000 first, then 500x500.
        if (resizeScale.y > resize_y)
        {
            resizeScale.y = resize_y;
            resizeScale.x = resize_y * multiper;
        }

        sprite.width = Mathf.RoundToInt(resizeScale.x);
        sprite.height = Mathf.RoundToInt(resizeScale.y);
    }
}
