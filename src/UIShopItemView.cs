/*
 * Places one shop entry in a three-column grid, shows its price and name, and passes its ItemModel
 * to buyDel when the buy button is pressed. itemIndex and itemModel must be set before Init.
 */
using UnityEngine;

public class UIShopItemView : MonoBehaviour {
	public int itemIndex;
	public ItemModel itemModel;
	public delegate void BuyItemDelegate(ItemModel item);
	public BuyItemDelegate buyDel;
	
	public bool isTest = false;
	
	private Transform item;
	
	private UIButton buyBtn;
	
	public void Init(){
		name = "item"+itemIndex;
		// Example: index 4 gives x = 1 * 2.16 = 2.16 and y = 1 * -2.55 = -2.55.
		transform.localPosition = new Vector3(itemIndex%3*2.16f,(itemIndex/3)*-2.55f,-0.5f);
		
		transform.FindChild("price").GetComponent<SpriteText>().Text = itemModel.Cost.ToString();
		transform.FindChild("title").GetComponent<SpriteText>().Text = itemModel.Name;
		
		buyBtn = transform.FindChild("btn").GetComponent<UIButton>();
		buyBtn.SetInputDelegate(UnityFactory.OnGUIClick);

		buyBtn.scriptWithMethodToInvoke = this;
		buyBtn.methodToInvoke = "BuyItem";
	}
	
	void BuyItem(){
		buyDel(itemModel);
	}
}
