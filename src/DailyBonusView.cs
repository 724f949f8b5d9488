/*
 * Builds the daily login bonus popup in Awake. It reads the login streak from Global.UserData and
 * shows one of two state panels. It loads a reward prefab chosen by the day being claimed and sets
 * a slider to move from the old streak fraction to the new one when Open is called. Claiming calls
 * dailyBonusDel once, and closing sends a "game_continue" event.
 */
using UnityEngine;
using System.Collections;

public class DailyBonusView : MonoBehaviour {
	
	public delegate void OnDailyBonusDelegate();
	public OnDailyBonusDelegate dailyBonusDel;
	
	public UIPopView popView;
	public GameObject myGameObject;
	public Transform myTransform;
	
	private Transform content;
	
	private UISlider slider;
	private UIButton getBtn;
	
	private SpriteText txt;
	private Transform reward;
	
	private UIButton close;
	
	private GameObject state1;
	private GameObject state2;
	
	private float oldSliderValue;
	private float newSliderValue;
	
	void Awake () {
		myGameObject = gameObject;
		myTransform = transform;
		
		// The popup component is created here, so Open and OnClickClose depend on Awake having run
		// first.
		popView = myGameObject.AddComponent<UIPopView>();
		
		content = myTransform.FindChild("content");
		
		slider = content.FindChild("day_slider").GetComponent<UISlider>();
		getBtn = content.FindChild("btn").GetComponent<UIButton>();
		
		txt = content.FindChild("txt").GetComponent<SpriteText>();
		reward = content.FindChild("reward");
		
		close = myTransform.FindChild("close").GetComponent<UIButton>();
		close.SetValueChangedDelegate(OnClose);

		state1 = content.FindChild("state1").gameObject;
		state2 = content.FindChild("state2").gameObject;
		
		
		
		// The slider spans ten days: a 4-day streak gives 0.4, and anything above 10 is capped at
		// 1.
		if(Global.UserData.continuousLoginDay > 10){
			oldSliderValue = 1;
		}else{
			oldSliderValue = (float)Global.UserData.continuousLoginDay/10f;
		}
		
		// A last bonus older than yesterday breaks the streak: the count is reset to 0 before the
		// new value and reward are computed.
		if(Global.UserData.lastBonusDay < Utili.GetYesterday()){
			// state1 stays visible only when a nonzero streak is being broken (nextLoginDay above
			// 1); a streak of 0, or one that continues, shows state2 instead.
			int nextLoginDay = Global.UserData.continuousLoginDay+1>10? 10:Global.UserData.continuousLoginDay+1;
			if(nextLoginDay != 1){
				state2.active = false;
				
			}else{
				state1.active = false;
				
			}
			
			Global.UserData.continuousLoginDay = 0;
		}else{
			state1.active = false;
			
		
		}
		
		// This uses the streak after any reset, plus today. After a break it is 0.1, so the slider
		// runs backwards from the old value.
		if(Global.UserData.continuousLoginDay+1 > 10){
			newSliderValue = 1;
		}else{
			newSliderValue = (float)(Global.UserData.continuousLoginDay+1)/10f;
		}
		
		getBtn.SetInputDelegate(UnityFactory.OnGUIClick);
		getBtn.scriptWithMethodToInvoke = this;
		getBtn.methodToInvoke = "OnClickGetBtn";
		
		
		slider.Value = oldSliderValue;
		
		// Reward tiers by the day being claimed are: days 1-2 give 1, 3-4 give 2, 5-6 give 3, 7-9
		// give 4, and 10 or more give 5. For example, continuousLoginDay 5 claims day 6 and loads
		// daily_bonus_reward_3.
		int rewardId = 1;
		if(Global.UserData.continuousLoginDay + 1 >= 10){
			rewardId = 5;	
		}else if(Global.UserData.continuousLoginDay + 1 >= 7){
			rewardId = 4;	
		}else if(Global.UserData.continuousLoginDay + 1 >= 5){
			rewardId = 3;	
		}else if(Global.UserData.continuousLoginDay + 1 >= 3){
			rewardId = 2;	
		}
		GameObject rewardIcon = GameObject.Instantiate(Resources.Load("Prefab/UI/daily_bonus_reward_"+rewardId)) as GameObject;
		rewardIcon.transform.parent = reward;
		rewardIcon.transform.localPosition = Vector3.zero;
	}
	
	private void OnClickGetBtn(){
		// Clearing the method name disarms the button, so further taps no longer call
		// dailyBonusDel, which must be assigned before the first tap.
		getBtn.methodToInvoke = string.Empty;
		dailyBonusDel();
	}
	
	IEnumerator OnOpen(){
		
		// Each step moves the slider by Time.deltaTime times the whole change and then waits 0.05
		// seconds. Clamping to newSliderValue produces the exact equality that ends the loop.
		while(slider.Value != newSliderValue){
			if(oldSliderValue < newSliderValue){
				slider.Value += Time.deltaTime * Mathf.Abs(newSliderValue - oldSliderValue);
				if(slider.Value > newSliderValue){
					slider.Value = newSliderValue;	
				}
			}else if(oldSliderValue > newSliderValue){
				slider.Value -= Time.deltaTime * Mathf.Abs(newSliderValue - oldSliderValue);
				if(slider.Value < newSliderValue){
					slider.Value = newSliderValue;
				}
			}else{
				slider.Value = newSliderValue;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	public void Open(){
		// Resetting first makes the slider replay from the old value on every Open.
		slider.Value = oldSliderValue;
		popView.Open();
		StartCoroutine(OnOpen());
	}
	public void OnClose(IUIObject obj){
		OnClickClose();
	}
	public void OnClickClose(){
		
		popView.Close();
		EventManager.Instance.SendEvent(new GameEvent("game_continue",null));
	}
}
