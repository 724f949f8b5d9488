/*
 * Builds the shop as one scroll list: an entry for each store item listed under dollar, then one
 * for each item under coin. Each entry gets its 2D picture, a currency icon and a UIShopItemView
 * whose buy press comes back to BuyItem. BuyItem passes the item to buyDel unless a confrim popup
 * is in use. The report callbacks store a nonce and deliver the item after the server answers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIShopView : MonoBehaviour,IUIView {
	public UIContentView contentView;
	
	public delegate void BuyItemDelegate(ItemModel itemModel);
	public BuyItemDelegate buyDel;
	
	public delegate void SetCurrentUIDelegate(IUIView view);
	public SetCurrentUIDelegate setCurrentDel;
	
	private Transform content;
	private UIScrollList scrollList;
	
	private IList<ItemModel> shopItems_dollar;
	private IList<ItemModel> shopItems_coin;
	
	private ItemModel buyItem;
	
	private UIPopView confrim;

	void Awake(){
		Init();
	}
	
	private void Init(){
		contentView = GetComponent<UIContentView>();
		content = transform.FindChild("content");
		scrollList = content.FindChild("scrolllist").GetComponent<UIScrollList>();

		shopItems_dollar = SystemConfig.GetItemsInStore("dollar");
		
		// itemIndex is the position within this list, and UIShopItemView.Init uses it to set the
		// entry's name and grid slot.
		for(int i = 0;i<shopItems_dollar.Count;i++){
			ItemModel itemModel = shopItems_dollar[i];
			GameObject item = Instantiate(Resources.Load("Prefab/UI/ui_shop_item")) as GameObject;
			GameObject currency_icon = Instantiate(Resources.Load("Prefab/UI/currency_dollar")) as GameObject;
			GameObject pic = UnityFactory.Create2DItem(itemModel.ItemId);
			pic.transform.parent = item.transform.FindChild("pic");
			// The picture goes under the entry's pic child at z -0.1 and is renamed item; the
			// currency icon sits at the origin of the icon child.
			pic.transform.localPosition = new Vector3(0,0,-0.1f);
			pic.name = "item";
			currency_icon.transform.parent = item.transform.FindChild("icon");
			currency_icon.transform.localPosition = Vector3.zero;
			
			UIShopItemView itemView = item.AddComponent<UIShopItemView>();
			itemView.itemIndex = i;
			itemView.itemModel = itemModel;
			// Init must come after itemIndex and itemModel are set, because it reads both.
			itemView.buyDel += BuyItem;
			itemView.Init();
			
			scrollList.AddItem(item);
		}
		
		shopItems_coin = SystemConfig.GetItemsInStore("coin");
		
		// j restarts at 0, so coin entries reuse the names and grid slots item0, item1 and so on
		// that the dollar entries already have.
		for(int j = 0;j<shopItems_coin.Count;j++){
			ItemModel itemModel = shopItems_coin[j];
			GameObject item = Instantiate(Resources.Load("Prefab/UI/ui_shop_item")) as GameObject;
			GameObject currency_icon = Instantiate(Resources.Load("Prefab/UI/currency_coin")) as GameObject;
			GameObject pic = UnityFactory.Create2DItem(itemModel.ItemId);
			pic.transform.parent = item.transform.FindChild("pic");
			pic.transform.localPosition = new Vector3(0,0,-0.1f);
			pic.name = "item";
			currency_icon.transform.parent = item.transform.FindChild("icon");
			currency_icon.transform.localPosition = Vector3.zero;
			
			UIShopItemView itemView = item.AddComponent<UIShopItemView>();
			itemView.itemIndex = j;
			itemView.itemModel = itemModel;
			itemView.buyDel += BuyItem;
			itemView.Init();
			
			scrollList.AddItem(item);
		}
	}
	
	private void BuyItem(ItemModel item){
		buyItem = item;
		if(!confrim || !confrim.isUse){
			if(Global.debuger){
				SureToBuyItem();
			}else{
				if(Application.internetReachability != NetworkReachability.NotReachable){
					SureToBuyItem();
				}else{
					SureToBuyItem();
				}
			}
		}
	}
	
	/// <summary>
	/// On a non-zero code the alert and the hiding of the loading indicator happen here, because
	/// BuyItemReport_Success is not reached on that path.
	/// </summary>
	private void SaveUserInfo_Success(APIInfo info){
		if(info.code == 0){
			Logger.Add("Save User Info");
			string mid = string.Empty;
			CAPI.instance.BuyItemReportAndroid(BuyItemReport_Success,Global.UserData.uid,buyItem.ItemId,buyItem.Cost,mid);
		}else{
			UnityFactory.Alert("无法连接网络！");
			Global.loading.Hide();
		}
	}
	
	private void BuyItemReport_Success(APIInfo info){
		if(info.code == 0){
			Logger.Add("BuyItemReport Success");
			Global.buyKey = info.data["nonce"].ToString();
			SureToBuyItem();
		}else{
			
			UnityFactory.Alert("无法连接网络！");
		}
		Global.loading.Hide();
	}
	
	/// <summary>
	/// Delivers the stored item through buyDel if one is set, then closes confrim if it exists.
	/// </summary>
	private void SureToBuyItem(){
		if(buyItem != null){
			buyDel(buyItem);
		}
		if(confrim != null){
			confrim.Close();
		}
	}
	
	/// <summary>
	/// Closes an in-use confrim popup first. The shop itself closes only when no popup is in use.
	/// </summary>
	public void OnClickClose(){
		if(confrim == null || !confrim.isUse){
			GetComponent<UIContentView>().Close();
		}else{
			confrim.Close();
		}
	}
}
