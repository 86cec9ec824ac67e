/*
 * Runs a store popup. Its close button hides it, and UpdateItemList rebuilds the rows by
 * destroying existing PurchaseItem children and instantiating one prefab per PurchaseItemList
 * entry. Each entry's Price is filled from Purchase.singleton.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MessagePurchase : MonoBehaviour
{
	public RectTransform ItemListParent;
	public PurchaseItem ItemPrefab;

	public PurchaseItemData[] PurchaseItemList;

	private void Start()
	{
		Message msg = GetComponent<Message>();
		msg.BtnWide.onClick.AddListener(() =>
		{
			msg.Close();
		});

		msg.TitleText.text = Language.MsgPurchaseTitle;
		msg.BtnWide.GetComponentInChildren<Text>().text = Language.MsgClose;
	}

	public void UpdateItemList()
	{
		RemoveChildren();
		foreach (var item in PurchaseItemList)
		{
			PurchaseItem newItem = Instantiate(ItemPrefab);
			newItem.GetComponent<RectTransform>().SetParent(ItemListParent, false);
			// The price is written back into the serialized entry before the row receives it.
			item.Price = Purchase.singleton.GetProductPrice(item.productId);
			newItem.SetItemData(item);
		}
	}

	private void RemoveChildren ()
	{
		ItemListParent.GetComponentsInChildren<PurchaseItem>().ToList().ForEach((i) => { Destroy(i.gameObject); });
	}

	[System.Serializable]
	public class PurchaseItemData
	{
		public string productId;
		public Sprite sprite;
		public string Price;
		public int Amount;
	}

}
