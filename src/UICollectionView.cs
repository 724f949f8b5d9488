/*
 * Lists every configured collection as a UICollectionItemView row over the player's shared item
 * list, and handles the rows' requests. An exchange tap opens a single UICollectionPopView. The
 * set chosen there goes through Collection to the outer colDel, and on success the matching row is
 * rebound and scrolled into view. In debug mode an add tap goes to AddItem, which raises the
 * stored count and rebinds that row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
public class UICollectionView : MonoBehaviour ,IUIView{
	
	public CollectionDelegate colDel;
	 Transform content;
	UIScrollList scrollList;
	UICollectionPopView popView;
	IList<UICollectionItemView> collectionItemList;
	void Awake() {
		Init();
	}
	void Init() {
		content=transform.FindChild("content");
		scrollList=content.FindChild("scrolllist").GetComponent<UIScrollList>();
		collectionItemList=new List<UICollectionItemView>();
		for(int i=0;i<SystemConfig.CollectionList.Count;i++){
			CollectionModel model=SystemConfig.CollectionList[i];
			
			GameObject prefabIns=Instantiate(Resources.Load("Prefab/UI/ui_collection_content")) as GameObject;
			
			UICollectionItemView item=prefabIns.AddComponent<UICollectionItemView>();
			item.collectionModel=model;
			item.userItemList=Global.UserData.userItems;
			item.colDel+=new UICollectionItemView.CollectionDelegate(OpenCollectionPop);
			item.addColDel+=new UICollectionItemView.AddColDelegate(AddItem);
			item.Init();
			scrollList.AddItem(prefabIns);
			collectionItemList.Add(item);
		}
	}
	
	private void OpenCollectionPop(CollectionModel model){
		// A second exchange tap while a pop exists is ignored.
		if(popView==null){
			GameObject pop=Instantiate(Resources.Load("Prefab/UI/ui_collection_pop")) as GameObject;
			popView=pop.AddComponent<UICollectionPopView>();
			UIPopView popview=pop.AddComponent<UIPopView>();
			// isCache false means the pop is destroyed on close instead of being cached.
			popview.isCache=false;
			popView.collectionModel=model;
			popView.userItemList=Global.UserData.userItems;
			popView.setDel+=new UICollectionPopView.CollectionSetDelegate(Collection);
			popview.closeDel+=new UIPopView.OnCloseContentDelegate(CloseCollectionPop);
		}
	}
	
	private void CloseCollectionPop(){
	}
	
	private void AddItem(int itemId,UICollectionItemView itemView){
		
		List<UserItemModel> itemList=Global.UserData.userItems.Where(item=>item.itemId==itemId).ToList();
		// When there is at least one record for the id and fewer than 99, the first record's count
		// goes up by one; otherwise a new UserItemModel for the id is appended.
		if(itemList.Count>0 && itemList.Count<99){
			itemList[0].count=itemList[0].count+1;
		}else{
			Global.UserData.userItems.Add(new UserItemModel(itemId));
		}
		itemView.userItemList=Global.UserData.userItems;
		itemView.BindData();
	}
	public delegate bool CollectionDelegate(CollectionModel model,int set);
	private bool Collection(CollectionModel model,int set){
		bool isCol= colDel(model,set);
		if(isCol){
			RefreshCollectionItem(model);
		}
		return isCol;
	}
	
	private void RefreshCollectionItem(CollectionModel model){
		foreach(UICollectionItemView itemView in collectionItemList){
			// Rows are matched by reference to the same CollectionModel instance.
			if(itemView.collectionModel==model){
				itemView.BindData();
				scrollList.ScrollToItem(itemView.GetComponent<UIListItemContainer>(),0.5f);
			}
		}
	}
	#region IUIView implementation
	public void OnClickClose() {
		if(popView==null){
			this.GetComponent<UIContentView>().Close();
		}else{
			popView.OnClickClose();
		}
	}
	
	public void BindData() {
		foreach(UICollectionItemView itemView in collectionItemList){
			itemView.BindData();
		}
		// After rebinding every row, the list scrolls back to the first row.
		scrollList.ScrollToItem(0,0);
	}
	#endregion
}
