/*
 * Builds the monster codex list and shows each monster as locked or unlocked. Init, called from
 * Awake, sorts the configured monsters by unlock level and adds one row per monster to the scroll
 * list. Each row whose 2D prefab exists gets a UICodeXItemView whose pop delegate calls OnOpenPop.
 * BindData later restyles those rows from the player's unlock list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
public class UICodeXView:MonoBehaviour,IUIView {
	IList<MonsterModel> monsters;
	IList<GameObject> monstersGo;

	Transform content;
	UIScrollList scrollList;
	int currentItemIndex;
	UICodeXPopView popView;
	IList<UICodeXItemView> codexList;
	void Awake() {
		Init();
	}
	void Init() {
		codexList = new List<UICodeXItemView>();
		currentItemIndex = 0;
		monsters=SystemConfig.MonsterList;
		content=this.transform.FindChild("content");
		scrollList=content.FindChild("scrolllist").GetComponent<UIScrollList>();
		monstersGo=new List<GameObject>();
		monsters=monsters.OrderBy(m=>m.UnlockLevel).ToList();
		foreach(MonsterModel model in monsters){
			GameObject codeItem;
			if(Yodo1Manager.isCtays){
				codeItem=Instantiate(Resources.Load("Prefab/UI/ui_codex_item_telecom")) as GameObject;
			}else{
				codeItem=Instantiate(Resources.Load("Prefab/UI/ui_codex_item")) as GameObject;
			}
			UnityEngine.Object prefab=Resources.Load("Prefab/monster2D/"+model.Id);
			// A monster without a 2D prefab still gets a row in the list but no item view, so
			// BindData never touches that row.
			if(prefab){
				GameObject go=Instantiate(prefab) as GameObject;
				go.transform.parent=codeItem.transform.FindChild("mbg");
				go.transform.localPosition=new Vector3(0,0,-0.1f);
				go.name="2d";
				UICodeXItemView codexItem=codeItem.AddComponent<UICodeXItemView>();
				codexItem.popDel+=new UICodeXItemView.CodexPopDelegate(OnOpenPop);
				codexItem.parent=this;
				codexItem.model=model;
				codexItem.Init();
				codexList.Add(codexItem);
			}
			scrollList.AddItem(codeItem);
			monstersGo.Add(codeItem);
		}
		scrollList.ScrollToItem(currentItemIndex,0);
	}
	
	public void OnClickClose() {
		// While a pop is open, close dismisses only the pop; the whole view closes on a later
		// press.
		if(popView==null){
			this.GetComponent<UIContentView>().Close();
		}else{
			popView.OnClickClose();
		}
	}
	public void OnOpenPop(MonsterModel model) {
		if(popView==null){
			GameObject pop=Instantiate(Resources.Load("Prefab/UI/ui_codex_pop")) as GameObject;
			// The pop sits one unit nearer on z than this view, and isCache false makes
			// UIPopView's close button destroy it rather than cache it.
			pop.transform.position=this.transform.position+new Vector3(0,0,-1);
			UIPopView popview=pop.AddComponent<UIPopView>();
			popview.isCache=false;
			popView=pop.AddComponent<UICodeXPopView>();
			popView.model=model;
			
			popView.Init();
		}
	}
	#region IUIView implementation
	public void BindData() {
		foreach(UICodeXItemView itemView in codexList){
			GameObject row=itemView.gameObject;
			UIButton btn=row.transform.FindChild("btn").GetComponent<UIButton>();
			
			Transform btnDisabled=row.transform.Find("btn_disabled");
			GameObject mbg=row.transform.FindChild("mbg/2d").gameObject;
			bool isUnlocked=Utili.InArray(itemView.model.Id+"",Global.UserData.unlockMonsters.Split(new char[]{','}));
			if(!isUnlocked){
				// Locked rows draw the monster as a black silhouette, bring the lock icon forward
				// to z -0.3, and put the unlock level in the name label by replacing %num%
				// (UnlockLevel 5 gives 5).
				mbg.transform.renderer.material.shader=Shader.Find("GUI/Text Shader");
				mbg.transform.renderer.material.color=Color.black;
				
				row.transform.FindChild("mbg/locker").transform.localPosition=new Vector3(-0.38f,-0.355f,-0.3f);
				row.transform.FindChild("name").GetComponent<SpriteText>().Text="等级%num%解锁！".Replace("%num%",itemView.model.UnlockLevel+"");
				// btn and btn_disabled share x and y and differ only in z (1 versus -0.2), so
				// swapping these two values decides which one sits in front.
				btn.transform.localPosition=new Vector3(2f,0.34f,1);
				btnDisabled.transform.localPosition=new Vector3(2f,0.34f,-0.2f);
			}else{
				mbg.transform.renderer.material.shader=Shader.Find("Unlit/UnlitAlphaWithFade");
				mbg.transform.renderer.material.color=Color.white;
				row.transform.FindChild("mbg/locker").transform.localPosition=new Vector3(-0.38f,-0.355f,1f);
				row.transform.FindChild("name").GetComponent<SpriteText>().Text=itemView.model.Name;
				btnDisabled.localPosition=new Vector3(2f,0.34f,1f);
				btn.transform.localPosition=new Vector3(2f,0.34f,-0.2f);
			}
		}
	}
	#endregion
	
}
