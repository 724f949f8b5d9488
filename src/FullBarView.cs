/*
 * Drives the side "full" bar. SetValue maps points onto the slider, toggles an effect and the
 * full/empty markers around Config.FULL_BAR_ANIM_SHOW, and calls fullDel when that threshold is
 * crossed upward. The bar starts one unit left of its resting x, and Show slides it in, which
 * happens automatically only once the tutorial is complete.
 */
using UnityEngine;

public class FullBarView : MonoBehaviour {

	public delegate void FullDelegate();
	public FullDelegate fullDel;
	
	private UISlider slider;
	private GameObject fullBarAnim;
	
	private GameObject state_empty;
	private GameObject state_full;
	private Vector3 currentPosition;
	
	void Start () {
		slider = transform.FindChild("slider").GetComponent<UISlider>();
		fullBarAnim = GameObject.Instantiate(Resources.Load("Prefab/Effect/full_bar_anim")) as GameObject;
		fullBarAnim.transform.parent = transform;
		fullBarAnim.SetActiveRecursively(false);
		state_empty = transform.FindChild("full_state_empty").gameObject;
		state_full = transform.FindChild("full_state_full").gameObject;
		
		state_full.SetActiveRecursively(false);
		state_empty.SetActiveRecursively(false);
		
		// The resting x is 0.4 units in from the left edge of the GUI camera's view.
		currentPosition = new Vector3(Global.GUICamera.ScreenToWorldPoint(new Vector3(0, 0)).x+0.4f,transform.position.y,transform.position.z);
		transform.position = currentPosition - new Vector3(1,0,0);
		
		if(Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP){
			Invoke("Show",0.5f);
		}
	}
	
	public void ShowAnimation(){
		fullBarAnim.SetActiveRecursively(true);
	}
	
	public void HideAnimation(){
		fullBarAnim.SetActiveRecursively(false);
	}
	
	public void SetValue(float points){
		// Points map into the range 0.04 to 0.90. For example, half of Config.MAX_FULL gives
		// 0.86*0.5+0.04 = 0.47.
		slider.Value = 0.86f * points/Config.MAX_FULL + 0.04f;
		
		// The effect's active flag records that the threshold was already reached, so fullDel
		// fires once per upward crossing rather than on every call above it.
		if(fullBarAnim.active && points < Config.FULL_BAR_ANIM_SHOW){
			HideAnimation();
		}else if(!fullBarAnim.active && points >= Config.FULL_BAR_ANIM_SHOW){
			fullDel();
			ShowAnimation();
		}
		
		if(points >= Config.FULL_BAR_ANIM_SHOW){
			state_full.SetActiveRecursively(true);
			state_empty.SetActiveRecursively(false);
		}else{
			state_full.SetActiveRecursively(false);
			state_empty.SetActiveRecursively(true);
		}
	}
	
	public void Show(){
		iTween.MoveTo(gameObject, iTween.Hash("position",currentPosition, "time",1f, "easeType",iTween.EaseType.linear));
	}
}
