/*
 * Runs the coin pusher's back-and-forth motion in one endless coroutine started in Awake, which
 * Play and Pause switch on and off. After each return stroke it carries out any queued full
 * pushes, each 3.5 units along z and back, and calls fullPushOverDel after each one.
 */
using UnityEngine;
using System.Collections;

public class PusherView : MonoBehaviour, IView {
	
	public delegate void FullPushOverDelegate ();
	public FullPushOverDelegate fullPushOverDel;
	
	public bool move;
	
	public Transform myTransform;
	
	private bool direction;
	private int fullPushTimes;
	private bool isFullPush;
	
	private int moveTimes;
	
	public void StartMove(){
		
	}
	
	public void Destroy(){
		GameObject.Destroy(gameObject);
	}
	
	public void Play(){
		move = true;
	}
	
	public void Pause(){
		move = false;
	}
	
	public void FullPush(){
		FullPush(1);
	}
		
	public void FullPush(int times){
		fullPushTimes += times;
	}
	
	void Awake(){
		moveTimes = 0;
		
		myTransform = transform;
		// A kinematic body without gravity lets the tweened pusher shove coin rigidbodies without
		// being moved by physics itself.
		Rigidbody rigdbody = gameObject.AddComponent<Rigidbody>();
		rigdbody.useGravity=false;  
		rigdbody.isKinematic=true;
		StartCoroutine(Move());
	}
	
	IEnumerator Move(){
		while(true){
			
			// This is checked only between strokes, so Pause takes effect after the current stroke
			// ends.
			while(!move || isFullPush){
				yield return new WaitForSeconds(0.1f);	
			}
			
			if(direction){
				iTween.MoveTo(gameObject,iTween.Hash(
				    "position", Config.PUSHER_MOVE_MIN,
					"time", Config.PUSHER_MOVE_TIME,
				    "easeType",iTween.EaseType.linear));
				// The extra 0.1 seconds lets the tween finish before the direction flips.
				yield return new WaitForSeconds(Config.PUSHER_MOVE_TIME+0.1f);
				direction = false;
				// Pushes queued by FullPush(times) run one at a time, and fullPushOverDel must be
				// assigned. Both legs move relative to the current position, so the pusher ends
				// where it began.
				while(fullPushTimes>0){
					float moveTime = Config.PUSHER_MOVE_FULL_TIME;
					iTween.MoveTo(gameObject, transform.position - new Vector3(0,0,3.5f), moveTime);
					yield return new WaitForSeconds(moveTime);
					iTween.MoveTo(gameObject, transform.position + new Vector3(0,0,3.5f), moveTime); 
					yield return new WaitForSeconds(moveTime);
					isFullPush = false;
					fullPushOverDel();
					fullPushTimes--;
				}
			}else{
				// Every fifth forward stroke (moveTimes 0, 5, 10...) stops at MAX; the others
				// reach 0.1 further in z.
				Vector3 targetPosition = moveTimes%5==0?  Config.PUSHER_MOVE_MAX : Config.PUSHER_MOVE_MAX+new Vector3(0,0,0.1f);
				iTween.MoveTo(gameObject,iTween.Hash(
				    "position", targetPosition,
					"time", Config.PUSHER_MOVE_TIME,
				    "easeType",iTween.EaseType.linear));
				yield return new WaitForSeconds(Config.PUSHER_MOVE_TIME+0.1f);
				direction = true;
				moveTimes++;
			}
		}
	}
	
	
	IEnumerator FullMove(){
		float moveTime = Config.PUSHER_MOVE_FULL_TIME;
		iTween.MoveTo(gameObject, transform.position - new Vector3(0,0,3.5f), moveTime);
		yield return new WaitForSeconds(moveTime);
		iTween.MoveTo(gameObject, transform.position + new Vector3(0,0,3.5f), moveTime); 
		yield return new WaitForSeconds(moveTime);
		isFullPush = false;
		fullPushOverDel();
	}
}
