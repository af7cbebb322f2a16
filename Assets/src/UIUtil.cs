/*
 * Static helpers for NGUI objects: toggling groups of GameObjects, setting a sprite name with a
 * fallback, and reading or filling popup list items.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUtil {

    #region SetObjectsActive
    public static void HideOrShowObjects(GameObject[] objects)
    {
        if(objects == null || objects.Length == 0)
            return;

        // The first object's state decides the toggle for the whole group, so a mixed group ends
        // up uniformly set to the opposite of that first state.
        bool activeState = objects[0].activeSelf;
        SetObjectsActive(objects, !activeState);
    }

    public static void SetObjectsActive(GameObject[] objects, bool active)
    {
        foreach (var obj in objects) {
            if(obj == null)
                continue;

            obj.SetActive(active);
        }
    }
    #endregion
    public static void SetSprite(UISprite uiSprite, string iconName, string defaultIcon) {
        if (uiSprite == null)
            return;

        if (string.Equals(uiSprite.spriteName, iconName))
            return;

        // Uses defaultIcon when the atlas has no sprite named iconName; defaultIcon itself is not
        // checked.
        if(uiSprite.atlas.GetSprite(iconName) != null)
            uiSprite.spriteName = iconName;
        else
            uiSprite.spriteName = defaultIcon;
    }

    public static int UIPopupList_GetCurIndex(UIPopupList uiList) {
        // Gives -1 when the current value is not among the items.
        int index = uiList.items.IndexOf(uiList.value);
        return index;
    }

    public static void UIPopupList_SetItems(UIPopupList uiList, List<string> texts) {
        uiList.Clear();
        foreach (var text in texts) {
            uiList.AddItem(text);
        }
        uiList.value = texts[0];
    }
}
