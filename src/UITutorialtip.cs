/*
 * The back button runs GotoTipNext and then destroys the tip. GotoTipNext must be assigned before
 * the press.
 */
using UnityEngine;

public class UITutorialtip : MonoBehaviour {

	public delegate void OnClickGetReward();
	public OnClickGetReward GotoTipNext;
	private UIButton btn;
	void Awake(){
		btn = transform.Find("back").GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "Close";
	}
	public void Close(){

		GotoTipNext();
		Destroy(gameObject);
	}

}
