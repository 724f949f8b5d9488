/*
 * Shows one collection row: four required items with the player's count of each, plus an exchange
 * button that is enabled only when every count is above zero. The owner sets collectionModel,
 * userItemList and both delegates, then calls Init. Init looks up the child widgets, points the
 * buttons at methods of this class by name, creates the four item icons and runs BindData. The
 * exchange button reports the collection through colDel. In debug mode the add buttons report an
 * item id through addColDel, so the owner can raise the count and rebind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UICollectionItemView:MonoBehaviour {
	public CollectionDelegate colDel;
	public AddColDelegate addColDel;
	public CollectionModel collectionModel;
	public IList<UserItemModel> userItemList;
	SpriteText txt1;
	SpriteText txt2;
	SpriteText txt3;
	SpriteText txt4;
	UIButton add1;
	UIButton add2;
	UIButton add3;
	UIButton add4;
	GameObject item1;
	GameObject item2;
	GameObject item3;
	GameObject item4;
	UIButton button;
	GameObject button_disabled;
	
	void OnClickCollection() {
		colDel(collectionModel);
	}
	public void Init() {
		txt1=transform.FindChild("items/item1/number").GetComponent<SpriteText>();
		txt2=transform.FindChild("items/item2/number").GetComponent<SpriteText>();
		txt3=transform.FindChild("items/item3/number").GetComponent<SpriteText>();
		txt4=transform.FindChild("items/item4/number").GetComponent<SpriteText>();
		add1=transform.FindChild("items/item1/add").GetComponent<UIButton>();
		add2=transform.FindChild("items/item2/add").GetComponent<UIButton>();
		add3=transform.FindChild("items/item3/add").GetComponent<UIButton>();
		add4=transform.FindChild("items/item4/add").GetComponent<UIButton>();
		// UIButton invokes these methods by their name as a string, so renaming Add1 to Add4 or
		// OnClickCollection cuts the buttons off without any compile error.
		add1.scriptWithMethodToInvoke=this;
		add1.methodToInvoke="Add1";
		add2.scriptWithMethodToInvoke=this;
		add2.methodToInvoke="Add2";
		add3.scriptWithMethodToInvoke=this;
		add3.methodToInvoke="Add3";
		add4.scriptWithMethodToInvoke=this;
		add4.methodToInvoke="Add4";
		
		button=transform.FindChild("btn").GetComponent<UIButton>();
		button_disabled=transform.FindChild("btn_disabled").gameObject;
		
		button.SetInputDelegate(UnityFactory.OnGUIClick);		
		button.scriptWithMethodToInvoke=this;
		button.methodToInvoke="OnClickCollection";
		
		item1=UnityFactory.Create2DItem(collectionModel.Item1);
	    item1.transform.parent=transform.FindChild("items/item1");
		item1.transform.localPosition=Vector3.zero;
		
		item2=UnityFactory.Create2DItem(collectionModel.Item2);
	    item2.transform.parent=transform.FindChild("items/item2");
		item2.transform.localPosition=Vector3.zero;
		
		item3=UnityFactory.Create2DItem(collectionModel.Item3);
	    item3.transform.parent=transform.FindChild("items/item3");
		item3.transform.localPosition=Vector3.zero;
		
		item4=UnityFactory.Create2DItem(collectionModel.Item4);
	    item4.transform.parent=transform.FindChild("items/item4");
		item4.transform.localPosition=Vector3.zero;
		BindData();
	}
	
	public void BindData(){
		// The if/else chain fills at most one label per user item, so if two slots list the same
		// item id only the first of them is set.
		foreach(UserItemModel userItem in userItemList){
			if(userItem.itemId==collectionModel.Item1){
				txt1.Text=userItem.count+"";
			}else if(userItem.itemId==collectionModel.Item2){
				txt2.Text=userItem.count+"";
			}else if(userItem.itemId==collectionModel.Item3){
				txt3.Text=userItem.count+"";
			}else if(userItem.itemId==collectionModel.Item4){
				txt4.Text=userItem.count+"";
			}
		}
		// The decision reads the label text, so a slot with no matching user item keeps whatever
		// text it already had. Counts 3, 0, 2, 1 push the button back to z 1 and bring
		// btn_disabled forward to -0.1; counts 3, 1, 2, 1 do the reverse.
		if(int.Parse(txt1.Text)==0||int.Parse(txt2.Text)==0||int.Parse(txt3.Text)==0||int.Parse(txt4.Text)==0){
			button.gameObject.transform.localPosition=new Vector3(button.gameObject.transform.localPosition.x,button.gameObject.transform.localPosition.y,1);
			button_disabled.transform.localPosition=new Vector3(button_disabled.transform.localPosition.x,button_disabled.transform.localPosition.y,-.1f);
		}else{
			button.gameObject.transform.localPosition=new Vector3(button.gameObject.transform.localPosition.x,button.gameObject.transform.localPosition.y,-.1f);
			button_disabled.transform.localPosition=new Vector3(button_disabled.transform.localPosition.x,button_disabled.transform.localPosition.y,1);
		}
	}
	public delegate void CollectionDelegate(CollectionModel model);
	public delegate void AddColDelegate(int itemId,UICollectionItemView view);
	
	public void Add1(){
		// Forwards only in debug mode; otherwise the add buttons do nothing.
		if(Global.debuger){
			addColDel(collectionModel.Item1,this);
		}
	}
	public void Add2(){
		if(Global.debuger){
			addColDel(collectionModel.Item2,this);
		}
	}
	public void Add3(){
		if(Global.debuger){
			addColDel(collectionModel.Item3,this);
		}
	}
	public void Add4(){
		if(Global.debuger){
			addColDel(collectionModel.Item4,this);
		}
	}
}
