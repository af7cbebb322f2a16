/*
 * On Start, adds a copy of the prefab as a child and raises every widget depth in the copy by
 * baseDepth. It then removes itself, so this runs once.
 */
using UnityEngine;

public class UIPrefabCreator : MonoBehaviour {
    public GameObject prefab;
    public int baseDepth;
    private void Start() {
        GameObject copy = NGUITools.AddChild(gameObject, prefab);
        if (copy != null)
            SetDepth(copy);

        Destroy(this);
    }

    private void SetDepth(GameObject obj) {
        if (baseDepth == 0)
            return;

        UIWidget[] widgets = obj.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets) {
            widget.depth += baseDepth;
        }
    }
}
