/*
 * Drops a jackpot coin 15 units from a random x at the top over 2 seconds while Update spins it.
 * Below local y -6 it returns to the cache and removes this component.
 */
using UnityEngine;

public class JackpotOverCoinView : MyBehaviour {
	
	private bool move;
	
	void Awake(){
		init();
	}
	
	void Update(){
		if(move){
			transform.Rotate(new Vector3(720*Time.deltaTime,0,0));
			if(transform.localPosition.y < -6){
				move = false;
				PushToCache();
				Destroy(this);
			}
		}
	}
	
	public void Move(){
		move = true;
		transform.localPosition = new Vector3(Random.Range(-2.6f,2.6f),5.5f,0);
		iTween.MoveTo(gameObject,iTween.Hash("position",gameObject.transform.position - new Vector3(0,15,0),
		"time",2f,
		"easeType",iTween.EaseType.linear
		));
	}
}
