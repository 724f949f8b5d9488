/*
 * Moves a wall between idle, low and high positions while its timer lasts. Two coroutines started
 * by Init share moveTime. ReduceTime subtracts one per second while playing. Move cycles the wall
 * between WALL_MOVE_MIN and WALL_MOVE_MAX while time remains and parks it at WALL_MOVE_IDLE once
 * time runs out. Every change to MoveTime is reported through wallDel, which must be assigned.
 */
using UnityEngine;
using System.Collections;

public class WallView : MonoBehaviour,IView {
	
	
	public delegate void WallUpDelegate();
	public WallUpDelegate wallUpDel;
	
	public delegate void SetWallTimeDelegate(float wallTime);
	public SetWallTimeDelegate wallDel;
	
	public Transform myTransform;
	public GameObject myGameObject;
	
	#region MoveTime
	private float moveTime;
	public float MoveTime{
		get{
			return moveTime;
		}
		set{
			moveTime = value;
			// This also fires for each one-second decrement, not only for added time.
			wallDel(value);
		}
	}
	
	private bool move;
	#endregion
	
	#region Init
	public void Init(){
		StartCoroutine(Move());
		StartCoroutine(ReduceTime());
	}
	
	#endregion
	
	public void Destroy(){
		GameObject.Destroy(gameObject);
	}
	
	public void Play(){
		move = true;
	}
	
	public void Pause(){
		move = false;
	}
	
	public void AddWallTime(float time){
		MoveTime += time;
	}
	
	void Awake(){
		myGameObject = gameObject;
		myTransform = transform;
		myTransform.position = Config.WALL_MOVE_IDLE;
	}
	
	IEnumerator ReduceTime(){
		while(true){
			// The countdown waits while paused or while no time is left. For example,
			// AddWallTime(2.5) counts 2.5, 1.5, 0.5, -0.5 and then waits.
			while(!move || moveTime <= 0){
				yield return new WaitForSeconds(1.0f);
			}
			MoveTime--;
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	IEnumerator Move(){
		while(true){
			while(!move){
				yield return new WaitForSeconds(0.1f);
			}
			
			// The branches compare exact y values, so each step depends on the tween ending
			// exactly on a config position. At any other y, such as mid-tween or after a Pause,
			// the loop waits 0.1 seconds.
			if(myTransform.position.y == Config.WALL_MOVE_MAX.y){
				iTween.MoveTo(myGameObject,iTween.Hash(
				    "position",Config.WALL_MOVE_MIN,
				    "time",Config.WALL_MOVE_TIME,
				    "easeType",iTween.EaseType.linear));
				yield return new WaitForSeconds(Config.WALL_MOVE_TIME);
			}else if(myTransform.position.y == Config.WALL_MOVE_MIN.y){
				// At the low position, expired time sends the wall back to idle over twice
				// WALL_MOVE_TIME; otherwise it rises to MAX.
				if(moveTime <= 0){
					iTween.MoveTo(myGameObject,iTween.Hash(
					    "position",Config.WALL_MOVE_IDLE,
					    "time",Config.WALL_MOVE_TIME * 2,
					    "easeType",iTween.EaseType.linear));
					yield return new WaitForSeconds(Config.WALL_MOVE_TIME * 2);	
				}else{
					iTween.MoveTo(myGameObject,iTween.Hash(
				    "position",Config.WALL_MOVE_MAX,
				    "time",Config.WALL_MOVE_TIME,
				    "easeType",iTween.EaseType.linear));
					yield return new WaitForSeconds(Config.WALL_MOVE_TIME);	
				}
			}else if(myTransform.position.y == Config.WALL_MOVE_IDLE.y){
				// At idle, the wall waits for time to be added before starting the cycle again.
				if(moveTime > 0){
					iTween.MoveTo(myGameObject,iTween.Hash(
				    "position",Config.WALL_MOVE_MIN,
				    "time",Config.WALL_MOVE_TIME,
				    "easeType",iTween.EaseType.linear));
					yield return new WaitForSeconds(Config.WALL_MOVE_TIME);
				}else{
					yield return new WaitForSeconds(0.1f);
				}
				
			}else{
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
}
