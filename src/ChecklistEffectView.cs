/*
 * Shows a popup labelled with checkName and closes it two seconds after Start, so checkName has to
 * be set before Start runs.
 */
using UnityEngine;
using System.Collections;

public class ChecklistEffectView : MonoBehaviour {
	
	public string checkName;
	
	private Transform content;
	private SpriteText checkTxt;
	
	// Use this for initialization
	void Start () {
		content = transform.FindChild("content");
		checkTxt = content.FindChild("txt").GetComponent<SpriteText>();
		checkTxt.Text = checkName;
		
		StartCoroutine(CloseAfterDelay());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator CloseAfterDelay(){
		yield return new WaitForSeconds(2.0f);
		// The close goes through a UIPopView that must already sit on the same object.
		gameObject.GetComponent<UIPopView>().Close();
	}
}
