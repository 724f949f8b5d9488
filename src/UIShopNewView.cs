/*
 * Runs a three-tab shop whose content prefab is chosen by the isCmcc and isTencent flags. Init
 * parents that prefab under content, wires the tab toggles, and binds every button in each tab
 * view to the method in this class that has the same name as the button's GameObject. Each
 * purchase method either grants its item at once in debug mode or starts an SMS payment. On
 * success, the payment callback looks the item up by its id. Both routes end in BuyItem, which
 * hands the item to buyDel unless a confrim popup is in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIShopNewView : MonoBehaviour,IUIView{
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
	
	private GameObject shopContent;
	
	private UIStateToggleBtn stBtn1;
	private UIStateToggleBtn stBtn2;
	private UIStateToggleBtn stBtn3;
	
	private Transform view1;
	private Transform view2;
	private Transform view3;

	void Awake(){
		Init();
	}
	
	private void Init(){
		contentView = GetComponent<UIContentView>();
		content = transform.FindChild("content");
		
		// The chosen prefab must contain title/t1 to t3 and view1 to view3 children, because the
		// lookups below assume them.
		if(Yodo1Manager.isCmcc_Valdedor || Yodo1Manager.isCmcc_Baidu){
			shopContent = Instantiate(Resources.Load("Prefab/UI/ui_shop_content_cmcc")) as GameObject;
		}else if(Yodo1Manager.isTencent){
			shopContent = Instantiate(Resources.Load("Prefab/UI/ui_shop_content_tencent")) as GameObject;
		}else{
			shopContent = Instantiate(Resources.Load("Prefab/UI/ui_shop_content")) as GameObject;
		}
		
		shopContent.transform.parent = content;
		shopContent.transform.localPosition = new Vector3(0,-1.57f,-0.5f);
		
		stBtn1 = shopContent.transform.FindChild("title/t1").GetComponent<UIStateToggleBtn>();
		stBtn2 = shopContent.transform.FindChild("title/t2").GetComponent<UIStateToggleBtn>();
		stBtn3 = shopContent.transform.FindChild("title/t3").GetComponent<UIStateToggleBtn>();
		
		view1 = shopContent.transform.FindChild("view1");
		view2 = shopContent.transform.FindChild("view2");
		view3 = shopContent.transform.FindChild("view3");
		
		stBtn1.scriptWithMethodToInvoke = this;
		stBtn1.methodToInvoke = "OnBtn1Click";
		stBtn2.scriptWithMethodToInvoke = this;
		stBtn2.methodToInvoke = "OnBtn2Click";
		stBtn3.scriptWithMethodToInvoke = this;
		stBtn3.methodToInvoke = "OnBtn3Click";
		
		// This call must follow the view lookups, since selecting tab 1 activates view1 and calls
		// ResetSpecialItem, which searches view1.
		UpdateStateToggleBtn(1);
		
		InitView1();
		InitView2();
		InitView3();
		
		// Only the third tab toggle is hidden. view3 and its buttons have still been wired above.
		if(Yodo1Manager.isTencent){
			stBtn3.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Each child of view1 needs a UIButton and must be named after a method in this class, such as
	/// Special1 or Coin1. That name is the method run on click, so renaming either side breaks the
	/// button.
	/// </summary>
	void InitView1(){
		for(int i=0;i<view1.childCount;i++){
			UIButton b = view1.GetChild(i).GetComponent<UIButton>();
			b.scriptWithMethodToInvoke = this;
			b.methodToInvoke = b.gameObject.name;
		}
	}
	
	/// <summary>
	/// Same binding as InitView1, for the second tab's buttons.
	/// </summary>
	void InitView2(){
		for(int i=0;i<view2.childCount;i++){
			UIButton b = view2.GetChild(i).GetComponent<UIButton>();
			b.scriptWithMethodToInvoke = this;
			b.methodToInvoke = b.gameObject.name;
		}
	}
	
	/// <summary>
	/// Same binding as InitView1, for the third tab's buttons.
	/// </summary>
	void InitView3(){
		for(int i=0;i<view3.childCount;i++){
			UIButton b = view3.GetChild(i).GetComponent<UIButton>();
			b.scriptWithMethodToInvoke = this;
			b.methodToInvoke = b.gameObject.name;
			
		}
	}
	
	void OnBtn1Click(){
		UpdateStateToggleBtn(1);
	}
	
	void OnBtn2Click(){
		UpdateStateToggleBtn(2);
	}
	
	void OnBtn3Click(){
		UpdateStateToggleBtn(3);
	}
	
	/// <summary>
	/// All three toggles are set to state 0, then the chosen one to 1. An index outside 1 to 3
	/// leaves every tab at 0, and UpdateView leaves the views as they were.
	/// </summary>
	void UpdateStateToggleBtn(int index){
		stBtn1.SetState(0);
		stBtn2.SetState(0);
		stBtn3.SetState(0);
		
		switch(index){
		case 1:
			stBtn1.SetState(1);
			break;
		case 2:
			stBtn2.SetState(1);
			break;
		case 3:
			stBtn3.SetState(1);
			break;
		}
		
		UpdateView(index);
	}	                                                              
	
	/// <summary>
	/// Activates exactly one view for indexes 1 to 3. Showing tab 1 also refreshes which special
	/// pack button is visible.
	/// </summary>
	void UpdateView(int index){
		switch(index){
		case 1:
			view1.gameObject.SetActiveRecursively(true);
			view2.gameObject.SetActiveRecursively(false);
			view3.gameObject.SetActiveRecursively(false);
			ResetSpecialItem();
			break;
		case 2:
			view1.gameObject.SetActiveRecursively(false);
			view2.gameObject.SetActiveRecursively(true);
			view3.gameObject.SetActiveRecursively(false);
			break;
		case 3:
			view1.gameObject.SetActiveRecursively(false);
			view2.gameObject.SetActiveRecursively(false);
			view3.gameObject.SetActiveRecursively(true);
			break;
		}
	}
		
	
	/// <summary>
	/// Parses the payment result string. Only PaySuccess grants item 6010; any other result is
	/// dropped without a message.
	/// </summary>
	private void Special1Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6010);
			BuyItem(itemModel);
		}
	}
	/// <summary>
	/// In debug mode the item is granted without payment. Otherwise the callback is registered
	/// before Pay so that the result of this payment reaches Special1Back.
	/// </summary>
	private void Special1(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6010);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Special1Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_special);
		}
	}
	
	/// <summary>
	/// Same flow, product and item id as Special1, including the Special1Back callback.
	/// </summary>
	private void Special2(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6010);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Special1Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_special);
		}
	}
	
	
	
	private void Coin1Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6000);
			BuyItem(itemModel);
		}
	}
	/// <summary>
	/// Coin1 pays product_money100 and grants 6000 through Coin1Back. Coin2 and Coin3 follow the
	/// same pattern with their own products and ids.
	/// </summary>
	private void Coin1(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6000);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Coin1Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_money100);
		}
	}
	
	private void Coin2Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6001);
			BuyItem(itemModel);
		}
	}
	private void Coin2(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6001);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Coin2Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_money300);
		}
	}
	
	private void Coin3Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6003);
			BuyItem(itemModel);
		}
	}
	private void Coin3(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6003);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Coin3Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_money500);
		}
	}
	
	/// <summary>
	/// Passes the raw message to IsPaid before parsing. Its return value isn't used, and the grant
	/// still depends only on PaySuccess.
	/// </summary>
	public void Item1Back(string message){
		WelneTo.Valdedor4GameSmsPay.IsPaid(message);
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6006);
			BuyItem(itemModel);
		}
	}
	private void Item1(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6006);
			BuyItem(itemModel);
		}else{
			// Outside debug mode, payment starts only while continuous shooting isn't owned.
			// Otherwise an alert is shown and Pay is not called.
			if(Global.UserData.continuousShooting == false){
				WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Item1Back);
				WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_succession);
			}else{
				UnityFactory.Alert("你已经拥有此道具。");
			}
		}
	}
	
	/// <summary>
	/// Item2 to Item5 use the same debug-or-pay flow, granting 6007, 6008, 6011 and 6012 through
	/// their own callbacks.
	/// </summary>
	public void Item2Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6007);
			BuyItem(itemModel);
		}
	}
	private void Item2(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6007);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Item2Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_lucky_777);
		}
	}
	
	public void Item3Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6008);
			BuyItem(itemModel);
		}
	}
	private void Item3(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6008);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Item3Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_hulan);
		}
	}
	
	public void Item4Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6011);
			BuyItem(itemModel);
		}
	}
	private void Item4(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6011);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Item4Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_spider);
		}
	}
	
	public void Item5Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6012);
			BuyItem(itemModel);
		}
	}
	private void Item5(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6012);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Item5Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_earthquake);
		}
	}
	
	private void Item6Back(string message){
		WelneTo.Valdedor4GameSmsPay.PayCallbackParams pcp = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
		if(pcp.result == WelneTo.Valdedor4GameSmsPay.PayCallbackParams.Result.PaySuccess){
			ItemModel itemModel = SystemConfig.GetItemById(6001);
			BuyItem(itemModel);
		}
	}
	/// <summary>
	/// Grants item id 6001 after paying product_money200, through Item6Back.
	/// </summary>
	private void Item6(){
		if(Yodo1Manager.isDebug){
			ItemModel itemModel = SystemConfig.GetItemById(6001);
			BuyItem(itemModel);
		}else{
			WelneTo.Valdedor4GameSmsPay.SetPayCallback(this,Item6Back);
			WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_money200);
		}
	}
	
	/// <summary>
	/// Stores the item for SureToBuyItem, then proceeds only when confrim is null, destroyed or not
	/// in use; Unity's object-to-bool conversion makes !confrim true in the first two cases. Every
	/// branch below ends in SureToBuyItem.
	/// </summary>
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
	/// On code 0, reports buyItem's purchase (uid, item id, cost and an empty mid) and continues in
	/// BuyItemReport_Success. A non-zero code does nothing here.
	/// </summary>
	private void SaveUserInfo_Success(APIInfo info){
		if(info.code == 0){
			Logger.Add("Save User Info");
			string mid = string.Empty;
			CAPI.instance.BuyItemReportAndroid(BuyItemReport_Success,Global.UserData.uid,buyItem.ItemId,buyItem.Cost,mid);
		}
	}
	
	/// <summary>
	/// On code 0 the returned nonce is stored in Global.buyKey before the item is delivered. The
	/// loading indicator is hidden whether or not the report succeeded.
	/// </summary>
	private void BuyItemReport_Success(APIInfo info){
		if(info.code == 0){
			Logger.Add("BuyItemReport Success");
			Global.buyKey = info.data["nonce"].ToString();
			SureToBuyItem();
		}else{
			//购买道具上报失败
			UnityFactory.Alert("无法连接网络！");
		}
		Global.loading.Hide();
	}
	
	/// <summary>
	/// buyItem stays set after delivery. confrim is closed only if one exists.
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
	/// Shows exactly one of the two special pack buttons: Special2 once buyNewPacks is above 0, and
	/// Special1 otherwise (for example, 0 shows Special1).
	/// </summary>
	public void ResetSpecialItem(){
		if(Global.UserData.buyNewPacks > 0){
			view1.FindChild("Special1").gameObject.active = false;
			view1.FindChild("Special2").gameObject.active = true;
		}else{
			view1.FindChild("Special1").gameObject.active = true;
			view1.FindChild("Special2").gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Lets outside code switch tabs, using the same indexes 1 to 3 as the tab buttons.
	/// </summary>
	public void SetState(int index){
		UpdateStateToggleBtn(index);
	}
	
	/// <summary>
	/// A close press first dismisses an in-use confrim popup. The whole shop closes only when no
	/// popup is in use.
	/// </summary>
	public void OnClickClose(){
		if(confrim == null || !confrim.isUse){
			GetComponent<UIContentView>().Close();
		}else{
			confrim.Close();
		}
	}
}
