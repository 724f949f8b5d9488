/*
 * Lets the player pick one of nine sets of a collection to exchange, each showing its reward. The
 * owner assigns collectionModel, userItemList and setDel after adding the component. Init runs
 * from Start, after those assignments, and labels each toggle from that set's config. Tapping a
 * toggle records the set number and enables ok only if the player holds at least that many of each
 * of the four items. Ok then calls setDel and closes the pop when it returns true.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;
public class UICollectionPopView:MonoBehaviour,IUIView {
	public IList<UserItemModel> userItemList;
	public CollectionSetDelegate setDel;
	public CollectionModel collectionModel;
	UIStateToggleBtn[] buttonList;
	UIButton okBtn;
	int selectIndex;
	Transform content;
	GameObject ok_disabled;
	private void Start() {
		Init();
	}
	private void Init() {
		selectIndex=0;
		content=transform.FindChild("content");
		iTween.FadeTo(transform.Find("backcover").gameObject,0.8f,0);
		buttonList=new UIStateToggleBtn[9];
		okBtn=content.FindChild("ok").GetComponent<UIButton>();
		ok_disabled=content.FindChild("ok_disabled").gameObject;
		okBtn.SetInputDelegate(UnityFactory.OnGUIClick);
		okBtn.scriptWithMethodToInvoke=this;
		okBtn.methodToInvoke="Exchange";
		okBtn.gameObject.SetActiveRecursively(false);
		for (int i = 0; i < buttonList.Length; i++) {
			buttonList[i]=content.FindChild("buttons/button_"+(i+1)).GetComponent<UIStateToggleBtn>();
			buttonList[i].SetInputDelegate(UnityFactory.OnGUIClick);
			buttonList[i].transform.FindChild ("title").GetComponent<SpriteText>().Text=(i+1)+"组";
			
			CollectionLevelModel clModel=SystemConfig.GetCollectionLevelByCollectionIdAndSet(collectionModel.Id,(i+1));
			
			buttonList[i].SetValueChangedDelegate(Set);
			
			// An empty reward list means a coin reward: the count label plus the icon for item
			// 6000.
			if(string.IsNullOrEmpty(clModel.RewardList)){
				buttonList[i].transform.FindChild ("count").GetComponent<SpriteText>().Text="x"+clModel.RewardCoins;
				GameObject image=UnityFactory.Create2DItem(6000);
				image.transform.parent=buttonList[i].transform;
				image.transform.localPosition=new Vector3(0,0,0.1f);
			}else{
				// RewardList holds "id,count" entries joined by "|", and id 2014 sets the walltime
				// label instead of adding an icon. Every other entry adds an icon and overwrites
				// the count, so the last such entry's count is what shows.
				string[] rewardList=clModel.RewardList.Split(new char[]{'|'});
				for(int j=0;j<rewardList.Length;j++){
					string[] reward=rewardList[j].Split(new char[]{','});
					if(int.Parse(reward[0])==2014){
						buttonList[i].transform.FindChild ("walltime").GetComponent<SpriteText>().Text=" +墙";
					}else{
						GameObject image=UnityFactory.Create2DItem(int.Parse(reward[0]));
						image.transform.parent=buttonList[i].transform;
						image.transform.localPosition=new Vector3(0,0,0.1f);
						buttonList[i].transform.FindChild ("count").GetComponent<SpriteText>().Text="x"+reward[1];
					}
				}
			}
		}
	}
	
	private void Set(int setNumber){
		if(setDel(collectionModel,setNumber)){
			OnClickClose();
		}
	}
	
	/// <summary>
	/// SetValueChangedDelegate above binds this overload, because it is the one that takes an
	/// IUIObject.
	/// </summary>
	private void Set(IUIObject obj){
		UIStateToggleBtn tappedButton=obj.transform.GetComponent<UIStateToggleBtn>();
		for(int i=0;i<buttonList.Length;i++){
			UIStateToggleBtn button=buttonList[i];
			button.SetState(0);
			if(tappedButton==button){
				selectIndex=i+1;
			}
		}
		int minCount=GetItemCount(collectionModel.Item1);
		
		minCount=Mathf.Min(minCount,GetItemCount(collectionModel.Item2));
		minCount=Mathf.Min(minCount,GetItemCount(collectionModel.Item3));
		minCount=Mathf.Min(minCount,GetItemCount(collectionModel.Item4));
		// Set n needs n of each item: counts 4, 2, 5, 3 give a minimum of 2, so sets 1 and 2
		// enable ok and set 3 disables it.
		if(minCount<selectIndex){
			okBtn.gameObject.SetActiveRecursively(false);
			ok_disabled.SetActiveRecursively(true);
		}else{
			okBtn.gameObject.SetActiveRecursively(true);
			ok_disabled.SetActiveRecursively(false);
		}
		tappedButton.SetState(1);
	}
	
	private void Exchange(){
		// selectIndex stays 0 until a toggle has been tapped.
		if(selectIndex>0){
			Set(selectIndex);
		}
	}
	
	private int GetItemCount(int itemid){
		IEnumerable<UserItemModel> matches=userItemList.Where(item=>item.itemId==itemid);
		// Count of the first record with this id, or 0 when the player has none.
		if(matches.Count()>0){
			return matches.First().count;
		}
		return 0;
	}
	
	#region IUIView implementation
	public void OnClickClose() {
		this.GetComponent<UIPopView>().Destroy();
	}
	#endregion
	
	public delegate bool CollectionSetDelegate(CollectionModel model,int set);
}
