/*
 * Drives one row of the crystal shop list, set up from an IAPItems record by Init. Purchase
 * branches on the record's type: crystal packages go to DialogCrystalPurchase, while the share row
 * starts a Facebook share and waits for ISocial.OnShareSuccess. A successful share grants the
 * row's crystalCount and increments the stored share count. Once the row's share limit is used up,
 * the row shrinks away with a tween and is then destroyed.
 */
using UnityEngine;
using com.belnera.proto;
using CYRERIO.Social;

public class CrystalPurchaseItem : MonoBehaviour
{
    public UIPurchaseItemInfo itemInfo;
    public UILabel functioLabel;

    private IAPItems m_item;



    public void Init (IAPItems item)
    {
        m_item = item;
        switch (item.GetCrystalType) {
        case IAPFunctionType.CrystalPackage:
            functioLabel.text = Localization.Get ("UICrystalPurchase_Purchase");
            break;
                
        // For the share row the price label is hidden and the action label is moved to the centre;
        // other types keep the prefab layout.
        case IAPFunctionType.FacebookShare:
            functioLabel.text = Localization.Get ("UICrystalPurchase_Share");
            itemInfo.price.enabled = false;
            functioLabel.transform.localPosition = Vector3.zero;
            break;
        }
        itemInfo.SetUI (m_item);
    }

    public void Purchase ()
    {
        switch (m_item.GetCrystalType) {
        case IAPFunctionType.CrystalPackage:
            DialogCrystalPurchase.Instance.PurchaseItem (itemInfo.m_Purchaseinfo);
            break;
        
        case IAPFunctionType.FacebookShare:
            // Removing before adding leaves a single subscription however often the button is
            // pressed; the handler then stays attached until OnDestroy.
            ISocial.OnShareSuccess -= HandleOnShareToFacebook;
            ISocial.OnShareSuccess += HandleOnShareToFacebook;

            SocialModule.Instance.facebook.Share ();
            break;
        }
    }

    private void HandleOnShareToFacebook (SocialType socialType)
    {
        if (socialType == SocialType.FACEBOOK) {
            int count = m_item.crystalCount;
            GameEconomic.AddHardCurrency (count);
            PlayerDataMgr.Instance.AddShareFacebookTimes ();

            // Enable is read after the share count was incremented, so with purchaseTimes 1 the
            // first share makes it false and the row collapses.
            if (!m_item.Enable)
                GatherCreditEffect ();
        }
    }

    public void GatherCreditEffect ()
    {
        // The callbacks are found by name, so renaming UpdateTweenValue or OnTweenComplete stops
        // them; both need a UITable on the parent.
        iTween.ValueTo (gameObject, iTween.Hash ("from", 1, "to", 0.001f, "time", 0.2f, "easetype", iTween.EaseType.linear,
                                   "onupdate", "UpdateTweenValue", "oncomplete", "OnTweenComplete"));
    }

    public void UpdateTweenValue (float value)
    {
        transform.localScale = new Vector3 (1, value, 1);
        transform.parent.GetComponent<UITable> ().Reposition ();
    }

    public void OnTweenComplete ()
    {
        Destroy (gameObject);
        transform.parent.GetComponent<UITable> ().Reposition ();
    }

    private void OnDestroy ()
    {
        ISocial.OnShareSuccess -= HandleOnShareToFacebook;
    }
}
