/*
 * When enabled, re-centers any UILabel on this object by switching its alignment to Right and then
 * to Center.
 */
using UnityEngine;

public class UILableReset : MonoBehaviour {

    void OnEnable()
    {
        UILabel lable = this.transform.GetComponent<UILabel>();
        if (lable != null)
        {
            lable.alignment = NGUIText.Alignment.Right;
            lable.alignment = NGUIText.Alignment.Center;
        }
    }
}
