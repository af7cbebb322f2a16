/*
 * On Awake, spreads the child buttons across the screen width. Either every child sprite gets an
 * equal width and the grid cell width follows, or only the grid cell width is set by dividing a
 * reduced width among maxPerLine columns.
 */
using UnityEngine;

public class UIWidthSetter : MonoBehaviour {

    public float buttonInterval = 10;
	
    public float edgeDistance = 5;
	
	public bool setSprite = true;


    public void Awake()
    {

        int childCount = transform.childCount;

        Rect bg_rect = new Rect();

        UIRoot root = NGUITools.FindInParents<UIRoot>(this.gameObject);
        float halfUnitsPerPixel = root != null ? ((float)root.activeHeight / Screen.height * 0.5f) : 0.5f;

        bg_rect.xMin = -Screen.width * halfUnitsPerPixel;
        bg_rect.xMax = -bg_rect.xMin;

        UIGrid gd = transform.GetComponent<UIGrid>();

		if(setSprite)
		{
			float width = bg_rect.width - edgeDistance;
			
			// Example: 1000 units wide, edge 5, interval 10 and four children give (995 - 50) / 4
			// = 236.25, stored as 236.
			float buttonWidth = (width - (childCount + 1) * buttonInterval) / childCount;
			
			for(int i = 0; i<childCount; i++)
			{
				Transform child = transform.GetChild(i);
				// Every child must carry a UISprite.
				UISprite childSprite = child.GetComponent<UISprite>();
				childSprite.width = (int)buttonWidth;
			}
			
			if(gd != null)
			{
				gd.cellWidth = buttonWidth + buttonInterval;
				gd.repositionNow = true;
			}
		}else{
			// In this branch edgeDistance acts as a fraction of the width rather than a unit
			// amount.
			float gridWidth = bg_rect.width - bg_rect.width*edgeDistance;
			
			if(gd != null && gd.maxPerLine != 0)
			{
				gd.cellWidth = gridWidth/gd.maxPerLine;
				gd.repositionNow = true;
			}
		}



    }
}
