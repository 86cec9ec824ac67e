/*
 * One row in the purchase window. SetItemData shows the item's sprite, amount and price and keeps
 * the data, and the buy button passes the kept product id to the Purchase singleton.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseItem : MonoBehaviour
{

    public Image image;
    public Text text;
    public Button btnBuy;

 

    private MessagePurchase.PurchaseItemData _itemData;

    void Start()
    {
        btnBuy.onClick.AddListener(delegate
        {
            // When no Purchase singleton exists the click does nothing.
            if (Purchase.singleton != null)
            {
                Purchase.singleton.BuyProductID(_itemData.productId);
            }
        });
    }

    public void SetItemData(MessagePurchase.PurchaseItemData purchaseItemData)
    {
        image.sprite = purchaseItemData.sprite;
        text.text = string.Format(Language.PurchaseItemText,purchaseItemData.Amount, purchaseItemData.Price);
        btnBuy.GetComponentInChildren<Text>().text = Language.MsgBuy;
        _itemData = purchaseItemData;

    }

}
