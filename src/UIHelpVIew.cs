/*
 * Fills the help scroll list with one row per help entry whose Id is above zero, each row holding
 * the picture prefab named after that Id.
 */
using UnityEngine;
using System.Xml.Serialization;
public class UIHelpVIew:MonoBehaviour,IUIView {
	Transform content;
	UIScrollList scrolllist;
	void Start() {
		content=transform.FindChild("content");
		scrolllist=content.FindChild("scrolllist").GetComponent<UIScrollList>();
		foreach(var help in SystemConfig.helpList){
			if(help.Id>0){
				GameObject navItem=Instantiate(Resources.Load("Prefab/UI/ui_help_item")) as GameObject;
				GameObject pic=Instantiate(Resources.Load("Prefab/Help/help_"+help.Id)) as GameObject;
				pic.transform.parent=navItem.transform.FindChild("pic");
				pic.transform.localPosition=new Vector3(0,0,-0.1f);
				scrolllist.AddItem(navItem);
			}
		}
	}
	
	/// <summary>
	/// Closing goes through the sibling UIContentView.
	/// </summary>
	public void OnClickClose() {
		this.GetComponent<UIContentView>().Close();
	}
}
