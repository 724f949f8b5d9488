/*
 * Runs the settings panel. Awake reads the audio, notify and shooting flags, fills a scroll list
 * with rows and wires the music and sound toggles to handlers by method name. Each handler asks
 * musicDel or shootDel to apply the change, flips its flag only when that delegate returns true,
 * and then redraws the related toggles from the flags. BindData runs after Awake: it redraws the
 * audio toggles and, when Global.debuger is set, builds the three shooting rows once.
 */
using UnityEngine;

public class UISettingView : MonoBehaviour,IUIView {
	
	/// <summary>
	/// Cached on/off state for each option. A toggle shows state 0 when its flag is true and state
	/// 1 when it is false.
	/// </summary>
	public bool bMainMusic;
	public bool bSoundEffect;
	public bool bNotify;
	public bool bContinuousShot;
	public bool bFreeShot;
	public bool bHoldShot;
	
	/// <summary>
	/// Called with 1 for main music or 2 for sound effects, plus the wanted on/off value. A false
	/// return leaves both the flag and the toggle unchanged.
	/// </summary>
	public delegate bool OperateMusicDelegate(int index,bool isOpen);
	public OperateMusicDelegate musicDel;
	
	/// <summary>
	/// Same contract as musicDel, for the shooting modes: 1 is continuous, 2 is free and 3 is hold.
	/// </summary>
	public delegate bool OperateShootingDelegate(int index,bool isOpen);
	public OperateShootingDelegate shootDel;
	
	private Transform content;
	private UIScrollList scrolllist;
	
	private UIStateToggleBtn mainMusic;
	private UIStateToggleBtn soundEffect;
	
	private UIStateToggleBtn notify;
	
	private UIStateToggleBtn continuousShooting;
	private UIStateToggleBtn freeShooting;
	private UIStateToggleBtn holdShooting;
	
	/// <summary>
	/// Set once BindData has built the debug rows, so later BindData calls don't add them again.
	/// </summary>
	private bool addDebugModule = false;
	
	void Awake(){
		if(Yodo1Manager.isCmcc_Valdedor){
			// Under this flag both audio switches follow this single availability check instead of
			// the saved user choices.
			if(WelneTo.Valdedor4GameBasic.IsMusicAvailable()){
				bMainMusic = true;
				bSoundEffect = true;
			}else{
				bMainMusic = false;
				bSoundEffect = false;
			}
		}else{
			bMainMusic = Global.UserData.openMainMusic;
			bSoundEffect = Global.UserData.openSoundEffect;
		}
		bNotify = Global.UserData.isNotify;
		
		bContinuousShot = Global.UserData.continuousShooting;
		bFreeShot = Global.UserData.freeShooting;
		bHoldShot = Global.UserData.holdShooting;
		
		content = transform.FindChild("content");
		scrolllist = content.FindChild("scrolllist").GetComponent<UIScrollList>();
		// g1 must contain a main_music child and g2 a sound_effect child, because the lookups
		// below assume them.
		GameObject g1 = Instantiate(Resources.Load("Prefab/UI/ui_setting_content_1")) as GameObject;
		scrolllist.AddItem(g1);
		GameObject g2 = Instantiate(Resources.Load("Prefab/UI/ui_setting_content_2")) as GameObject;
		scrolllist.AddItem(g2);
		
		mainMusic = g1.transform.FindChild("main_music").GetComponent<UIStateToggleBtn>();
		mainMusic.Text = "音乐";
		soundEffect = g2.transform.FindChild("sound_effect").GetComponent<UIStateToggleBtn>();
		soundEffect.Text = "音效";
		
		mainMusic.SetInputDelegate(UnityFactory.OnGUIClick);
		soundEffect.SetInputDelegate(UnityFactory.OnGUIClick);
		
		// The handler is found by its name string, so renaming OnSetMainMusic or OnSetSoundEffect
		// breaks these buttons without any compile error.
		mainMusic.scriptWithMethodToInvoke = this;
		mainMusic.methodToInvoke = "OnSetMainMusic";
		
		soundEffect.scriptWithMethodToInvoke = this;
		soundEffect.methodToInvoke = "OnSetSoundEffect";
		
		// Adds three more rows from the plain content prefab after the two audio rows. No
		// references to them are kept.
		for(int i=0;i<3;i++){
			GameObject g = Instantiate(Resources.Load("Prefab/UI/ui_setting_content")) as GameObject;
			scrolllist.AddItem(g);
		}
	}
	
	/// <summary>
	/// Reads mainMusic and soundEffect, which only Awake assigns.
	/// </summary>
	void SettingAudio(){
		if(bMainMusic){
			mainMusic.SetState(0);
		}else{
			mainMusic.SetState(1);
		}
		if(bSoundEffect){
			soundEffect.SetState(0);
		}else{
			soundEffect.SetState(1);
		}
	}
	
	/// <summary>
	/// Uses the three shooting toggles, which are assigned only in BindData's debug branch, so it
	/// must run only after that branch.
	/// </summary>
	void SettingShooting(){
		if(bContinuousShot){
			continuousShooting.SetState(0);
		}else{
			continuousShooting.SetState(1);
		}
		if(bFreeShot){
			freeShooting.SetState(0);
		}else{
			freeShooting.SetState(1);
		}
		if(bHoldShot){
			holdShooting.SetState(0);
		}else{
			holdShooting.SetState(1);
		}
	}
	
	/////////////////////////////
	// main music
	/////////////////////////////
	private void OnSetMainMusic(){
		// Cleared on every press, whether or not musicDel accepts the change.
		Yodo1Manager.isFirstRunMM = false;
		if(bMainMusic){
			// Example: with music on, musicDel(1,false) returning true sets the flag to false and
			// SettingAudio shows state 1. A false return keeps state 0.
			if(musicDel(1,false)){
				bMainMusic = false;
			}
		}else{
			if(musicDel(1,true)){
				bMainMusic = true;
			}
		}
		SettingAudio();
	}
	
	/////////////////////////////
	// sound effect
	/////////////////////////////
	void OnSetSoundEffect(){
		// Same flow as the music handler, using index 2 and bSoundEffect.
		Yodo1Manager.isFirstRunSE = false;
		if(bSoundEffect){
			if(musicDel(2,false)){
				bSoundEffect = false;
			}
		}else{
			if(musicDel(2,true)){
				bSoundEffect = true;
			}
		}
		SettingAudio();
	}
	
	/////////////////////////////
	// continuous shooting
	/////////////////////////////
	void OnSetContinuousShooting(){
		Debug.Log("this.bContinuousShot  "+this.bContinuousShot);
		if(bContinuousShot){
			// This handler is reachable only after BindData has wired the continuous-shooting
			// toggle.
			if(shootDel(1,false)){
				bContinuousShot = false;
			}
		}else{
			if(shootDel(1,true)){
				bContinuousShot = true;
			}
		}
		SettingShooting();
	}
	
	/////////////////////////////
	// free shooting
	/////////////////////////////
	void OnSetFreeShooting(){
		if(bFreeShot){
			if(shootDel(2,false)){
				bFreeShot = false;
			}
		}else{
			if(shootDel(2,true)){
				bFreeShot = true;
			}
		}
		SettingShooting();
	}
	
	/////////////////////////////
	// hold shooting
	/////////////////////////////
	void OnSetHoldShooting(){
		if(bHoldShot){
			if(shootDel(3,false)){
				bHoldShot = false;
			}
		}else{
			if(shootDel(3,true)){
				bHoldShot = true;
			}
		}
		SettingShooting();
	}
	
	public void OnClickClose(){
		GetComponent<UIContentView>().Close();
	}
	
	/// <summary>
	/// Refreshes the audio toggles on every call. The debug rows are built at most once, guarded by
	/// addDebugModule.
	/// </summary>
	public void BindData(){
		SettingAudio();
		if(Global.debuger && !addDebugModule){
			GameObject g3 = Instantiate(Resources.Load("Prefab/UI/ui_setting_content_3")) as GameObject;
			scrolllist.AddItem(g3);
			GameObject g4 = Instantiate(Resources.Load("Prefab/UI/ui_setting_content_4")) as GameObject;
			scrolllist.AddItem(g4);
			GameObject g5 = Instantiate(Resources.Load("Prefab/UI/ui_setting_content_5")) as GameObject;
			scrolllist.AddItem(g5);
			
			// Rows g3 to g5 must contain the continuous_shooting, free_shooting and hold_shooting
			// children.
			continuousShooting = g3.transform.FindChild("continuous_shooting").GetComponent<UIStateToggleBtn>();
			freeShooting = g4.transform.FindChild("free_shooting").GetComponent<UIStateToggleBtn>();
			holdShooting = g5.transform.FindChild("hold_shooting").GetComponent<UIStateToggleBtn>();
			
			continuousShooting.SetInputDelegate(UnityFactory.OnGUIClick);
			freeShooting.SetInputDelegate(UnityFactory.OnGUIClick);
			holdShooting.SetInputDelegate(UnityFactory.OnGUIClick);
			
			continuousShooting.scriptWithMethodToInvoke = this;
			continuousShooting.methodToInvoke = "OnSetContinuousShooting";

			freeShooting.scriptWithMethodToInvoke = this;
			freeShooting.methodToInvoke = "OnSetFreeShooting";

			holdShooting.scriptWithMethodToInvoke = this;
			holdShooting.methodToInvoke = "OnSetHoldShooting";
			
			addDebugModule = true;
			// Runs SettingShooting by name one second later instead of now. Renaming
			// SettingShooting breaks this call.
			Invoke("SettingShooting",1f);
		}
	}
}
