/*
 * Starts an in-app purchase of purchaseId when the item is clicked.
 */
using UnityEngine;

public class ShopItemCoin : MonoBehaviour {
    public string purchaseId;

    public void OnClick() {
        SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(purchaseId);
    }
}
