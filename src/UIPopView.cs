/*
 * Pop-up panel that scales its content child in and out. Awake finds a close button at "close" or
 * "content/close" and records the starting scale. With isCache set, Open pulls from the cache, and
 * Close pushes back after the animation and then calls closeDel. Otherwise the close button runs
 * Destroy, which removes the object without calling closeDel.
 */
using UnityEngine;
using System.Collections;

	public class UIPopView:MyBehaviour {
		public bool isCache = true;
		public delegate void OnCloseContentDelegate();
		public OnCloseContentDelegate closeDel;
		private UIButton closeUIButton;
		
		private Vector3 localScale;
		private float showTime;
		private Transform content;
		private GameObject contentGo;
		private void Awake() {
			init ();
			if (myTransform.FindChild ("close")) {
				closeUIButton = myTransform.FindChild ("close").GetComponent<UIButton> ();
				closeUIButton.AddInputDelegate (UnityFactory.OnGUIClose);
				closeUIButton.SetValueChangedDelegate (OnClickClose);
			} else if (myTransform.FindChild ("content/close")) {
				closeUIButton = myTransform.FindChild ("content/close").GetComponent<UIButton> ();
				closeUIButton.AddInputDelegate (UnityFactory.OnGUIClose);
				closeUIButton.SetValueChangedDelegate (OnClickClose);
			}
			content=myTransform.FindChild ("content");
			contentGo=content.gameObject;
			
			localScale=myTransform.localScale;
			// All the timings below are fractions of this 0.3s.
			showTime=0.3f;
			transform.position=new Vector3(0,transform.position.y,transform.position.z);
		}
		
		IEnumerator OpenPop(){
			if(isCache){
				PullFromCache();
			}
			// The content grows from zero over 5/7 (about 0.21s), overshoots to 1.2x in the next
			// 1/7, then returns to the saved scale in the last 1/7.
			iTween.ScaleFrom (contentGo, iTween.Hash ("scale", Vector3.zero, "time", showTime*5 / 7, "easetype", iTween.EaseType.linear));
			iTween.ScaleTo (contentGo, iTween.Hash ("scale", localScale*1.2f , "time", showTime / 7, "easetype", iTween.EaseType.linear, "delay", showTime*5 / 7));
			iTween.ScaleTo (contentGo, iTween.Hash ("scale", localScale, "time", showTime / 7, "easetype", iTween.EaseType.linear, "delay", showTime*6 / 7));
			yield return null;
		}

		private void OnClickClose(IUIObject obj){
			if (isCache) {
				Close ();
			} else {
				Destroy ();
			}
		}
		public void Open() {
			StartCoroutine(OpenPop());
		}
	
		public void Close() {
			iTween.ScaleTo (content.gameObject, iTween.Hash ("scale", localScale*1.2f, "time", showTime*2/7, "easetype", iTween.EaseType.linear));
			iTween.ScaleTo (content.gameObject, iTween.Hash ("scale", Vector3.zero, "time", showTime*5/7, "easetype", iTween.EaseType.linear, "delay", showTime*2/7));
			StartCoroutine(Reset());
		}
		
		IEnumerator Reset(){
			// Waits the full showTime, which covers the 2/7 growth plus the 5/7 shrink that Close
			// started.
			yield return new WaitForSeconds(showTime);
			PushToCache();
			iTween.Stop (contentGo);
			content.localScale=new Vector3(1,1,1);
			if(closeDel!=null){
				closeDel();
			}
		}
		public void Destroy() {
			iTween.ScaleTo (content.gameObject, iTween.Hash ("scale", localScale*1.2f, "time", showTime*2/7, "easetype", iTween.EaseType.linear));
			iTween.ScaleTo (content.gameObject, iTween.Hash ("scale", Vector3.zero, "time", showTime*5/7, "easetype", iTween.EaseType.linear, "delay", showTime*2/7));
			// The object is destroyed after showTime so the shrink can finish first.
			Destroy (gameObject, showTime);
		}
	}
