/*
 * Controls the slot monster. The state field decides which animation plays, and while Play is
 * active, Update advances the state whenever an animation finishes. StartSlot plays the opening
 * animation, then Sloting reveals three comma-separated symbols one at a time, calling stopSlotDel
 * with 1, 2 and 3. StopSlot then clears them and asks slotOverDel whether to close. Init must run
 * first to create the three spinning animations.
 */
using UnityEngine;
using System.Collections;

public class SlotView : MonoBehaviour,IView{
	
	public enum SlotMonsterState{
		Idle,
		OpenMouse,
		CloseMouse,
		OpenSlot,
		CloseSlot,
		OpenReward,
		CloseReward
	}
	
	public delegate bool SlotOverDelegate();
	public SlotOverDelegate slotOverDel;
	
	public delegate void StartSlotDelegate();
	public StartSlotDelegate startSlotDel;
	
	public delegate void StopSlotDelegate(int index);
	public StopSlotDelegate stopSlotDel;
	
	private SlotMonsterState state;
	private GameObject slot1;
	private GameObject slot2;
	private GameObject slot3;
	
	private float lastIdleAnimation;
	
	private bool move;
	private Transform cube1;
	private Transform cube2;
	private Transform cube3;
	
	private GameObject item1;
	private GameObject item2;
	private GameObject item3;
	
	#region Init
	public void Init(){
		cube1 = transform.FindChild("pCube2");
		cube2 = transform.FindChild("pCube3");
		cube3 = transform.FindChild("pCube4");
		
		slot1 = UnityFactory.CreateSlotAnimation(cube1.gameObject);
		slot2 = UnityFactory.CreateSlotAnimation(cube2.gameObject);
		slot3 = UnityFactory.CreateSlotAnimation(cube3.gameObject);
	}
	#endregion
	
	
	public void StartSlot(string result){
		// If the slot is already open, the animation is not restarted, but another reveal is still
		// started.
		if(state != SlotMonsterState.OpenSlot){
			state = SlotMonsterState.OpenSlot;
			PlayAnimation(state);
		}
		
		StartCoroutine(Sloting(result));
	}
	
	public bool OpenSlotMouse(){
		if(state == SlotMonsterState.Idle){
			// Only asks for a spin through startSlotDel when idle; the return value is false in
			// every case.
			startSlotDel();	
		}
		return false;
	}
	
	public void CloseSlotMouse(){
		if(state == SlotMonsterState.OpenMouse){
			state =SlotMonsterState.CloseMouse;
			PlayAnimation(state);
		}
	}
	
	public void Destroy(){
		GameObject.Destroy(gameObject);
	}
	
	public void Play(){
		lastIdleAnimation = Time.time;
		move = true;
	}
	
	public void Pause(){
		move = false;
	}
	
	void Update(){
		if(move){
			// After closeMouse finishes, startSlotDel is called every frame until the state
			// changes, for example when StartSlot sets OpenSlot.
			if(!animation.isPlaying && state == SlotMonsterState.CloseMouse){
				startSlotDel();
				
			}else if(!animation.isPlaying && state == SlotMonsterState.CloseSlot){
				state = SlotMonsterState.Idle;
				slotOverDel();
			}else if(!animation.isPlaying && state == SlotMonsterState.CloseReward){
				state = SlotMonsterState.Idle;
			}
			
			// While idle with nothing playing, the idle clip replays once at least 4 seconds have
			// passed since the last one.
			if(!animation.isPlaying && state == SlotMonsterState.Idle && lastIdleAnimation < Time.time -4.0f){
				PlayAnimation(SlotView.SlotMonsterState.Idle);
				lastIdleAnimation = Time.time;
			}
		}
	}
	
	public void PlayAnimation(SlotMonsterState state){
		// The state is stored before playing so Update's checks see the new phase. openMouse,
		// openReward and closeReward play without stopping other clips.
		this.state = state;
		switch(state){
		case SlotMonsterState.Idle:
			animation.Play("idle",PlayMode.StopAll);
			break;
		case SlotMonsterState.OpenMouse:
			animation.Play("openMouse");
			break;
		case SlotMonsterState.CloseMouse:
			animation.Play("closeMouse",PlayMode.StopAll);
			break;
		case SlotMonsterState.OpenSlot:
			animation.Play("openSlot",PlayMode.StopAll);
			break;
		case SlotMonsterState.CloseSlot:
			animation.Play("closeSlot",PlayMode.StopAll);
			break;
		case SlotMonsterState.OpenReward:
			animation.Play("openReward");
			break;
		case SlotMonsterState.CloseReward:
			animation.Play("closeReward");
			break;
		}
	}
	
	private void StopSlot(){
		GameObject.Destroy(item1);
		GameObject.Destroy(item2);
		GameObject.Destroy(item3);
		// When slotOverDel returns false, the close animation plays; once it ends, Update returns
		// to Idle and calls slotOverDel again.
		if(!slotOverDel()){
			PlayAnimation(SlotMonsterState.CloseSlot);
		}
	}
	
	IEnumerator Sloting(string result){
		// Waits for the opening animation to finish before the reels appear.
		while(animation.isPlaying){
			yield return new WaitForSeconds(0.1f);
		}
		slot1.SetActiveRecursively(true);
		slot2.SetActiveRecursively(true);
		slot3.SetActiveRecursively(true);
		
		// result needs at least three comma-separated integers, such as "2,5,1". The first appears
		// on pCube4 and the third on pCube2, because the reels stop from right to left.
		string[] slotResult = result.Split(',');
		
		yield return new WaitForSeconds(2.0f);
		slot3.SetActiveRecursively(false);
		item1 = UnityFactory.CreateSlotItem(System.Convert.ToInt32(slotResult[0]),cube3.gameObject);
		// The first tween dips the icon 0.15 units in 0.1 seconds. The second, delayed by 0.1
		// seconds, returns it to the position read at this point.
		iTween.MoveTo(item1,iTween.Hash("position",item1.transform.position - new Vector3(0,0.15f,0),"time",0.1f));
		iTween.MoveTo(item1,iTween.Hash("position",item1.transform.position ,"time",0.5f,"delay",0.1f));
		
		stopSlotDel(1);
		
		yield return new WaitForSeconds(1.0f);
		slot2.SetActiveRecursively(false);
		item2 = UnityFactory.CreateSlotItem(System.Convert.ToInt32(slotResult[1]),cube2.gameObject);
		iTween.MoveTo(item2,iTween.Hash("position",item2.transform.position - new Vector3(0,0.15f,0),"time",0.1f));
		iTween.MoveTo(item2,iTween.Hash("position",item2.transform.position ,"time",0.5f,"delay",0.1f));
		
		stopSlotDel(2);
		
		yield return new WaitForSeconds(1.0f);
		slot1.SetActiveRecursively(false);
		item3 = UnityFactory.CreateSlotItem(System.Convert.ToInt32(slotResult[2]),cube1.gameObject);
		iTween.MoveTo(item3,iTween.Hash("position",item3.transform.position - new Vector3(0,0.15f,0),"time",0.1f));
		iTween.MoveTo(item3,iTween.Hash("position",item3.transform.position ,"time",0.5f,"delay",0.1f));
		
		stopSlotDel(3);
		
		yield return new WaitForSeconds(1.0f);
		// StopSlot runs one second after the last symbol appears.
		StopSlot();
	}
}
