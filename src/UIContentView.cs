/*
 * Slides a full-screen panel in and out and returns it to a cache once closed; the "close" child
 * button calls Close by name.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

	public class UIContentView: MyBehaviour {
		public delegate void OnCloseContentDelegate();
		public OnCloseContentDelegate closeDel;
		UIButton closeUIButton;
	
		void Awake() {
			init ();
			closeUIButton = myTransform.FindChild ("close").GetComponent<UIButton> ();
			closeUIButton.AddInputDelegate (UnityFactory.OnGUIClose);
			closeUIButton.scriptWithMethodToInvoke = this;
			closeUIButton.methodToInvoke = "Close";
		}
	IEnumerator ResetContent(){
		yield return new WaitForSeconds(0.7f);
		if(transform.position.x!=0){
			transform.position=new Vector3(0,transform.position.y,transform.position.z);
		}
		isUse=true;
	}
	public void Open() {
		PullFromCache ();
		// Slides in from (-10,100,4) for 0.2s after a 0.2s delay, then shakes from 0.5s for 0.2s.
		// ResetContent waits 0.7s, the end of the shake, then snaps x to 0 and sets isUse.
		iTween.MoveFrom (myGameObject,iTween.Hash("position",new Vector3(-10,100,4),"time",0.2f,"easeType" , iTween.EaseType.linear,"delay",0.2f));
		iTween.ShakePosition (myGameObject,iTween.Hash("amount",new Vector3(0.2f,0,0),"time",0.2f,"easeType" , iTween.EaseType.linear,"delay",0.5f));
		StartCoroutine(ResetContent());
	}

	public void Close() {
		iTween.ShakePosition (myGameObject,iTween.Hash("amount",new Vector3(0.2f,0,0),"time",0.2f,"easeType" , iTween.EaseType.linear));
		iTween.MoveTo (myGameObject,iTween.Hash("position",transform.position-new Vector3(10,0,0),"time",0.2f,"easeType" , iTween.EaseType.linear,"delay",0.2f));
		closeDel();
		// The 0.5s covers the 0.2s shake and the 0.2s slide out before the panel returns to
		// initPosition and the cache.
		Invoke("OnClose",0.5f);
	}

	void OnClose(){
		myTransform.localPosition=initPosition;
		PushToCache();
	}
}
