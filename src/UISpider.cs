/*
 * Closing the spider tutorial panel runs GotoSpiderNext, destroys the panel and shows the next
 * tutorial effect, which is kept in Global.tutorialTip.
 */
using UnityEngine;

public class UISpider : MonoBehaviour {

	public delegate void OnClickGotoSpider();
	public OnClickGotoSpider GotoSpiderNext;
	private UIButton btn;
	void Awake(){
		btn = transform.Find("close").GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "Close";
	}
	public void Close(){

		GotoSpiderNext();
		Destroy(gameObject);
		Global.tutorialTip = UnityFactory.CreateEffect("tutorial_spider_next");
	}

}
