/*
 * Runs the spider skill. StartSpider lowers the spider into view and waits for a tap; the first
 * tap that hits a "coin" or "item" object sends it to hover above that target. It grabs the target
 * when it touches it, or else once its approach ends. It then carries the target to (0, 8, -5.4),
 * drops it, rises away, reports through skillOverDel(1) and returns to the cache. Init must run
 * before StartSpider.
 */
using UnityEngine;
using System.Collections;

public class SkillSpiderView : MyBehaviour {
	
	public delegate void SkillOverDelegate(int id);
	public SkillOverDelegate skillOverDel;
	
	public delegate void SkillOverEnd();
	public SkillOverEnd skillOverend;
	
	public bool move;
	
	private bool userTap;
	private bool stickObject;
	private GameObject targetObject;
	private Vector3 targetPosition;
	private Animation spider;
	private spiderCoverView spiderCover;
	
	private bool isTriggerItem;
	
	void Awake(){
		init();
		move = false;
	}
	
	void Update(){
		if(move){
			// Only the first successful tap counts: userTap stays true until StartSpider resets
			// it.
			if(!userTap){
				Vector3 touchPosition = Vector3.zero;
			// The editor uses a mouse press and other platforms use the first touch. A zero
			// position means no input this frame.
			switch(Application.platform){
	            case RuntimePlatform.OSXEditor:
	            case RuntimePlatform.WindowsEditor:
	                if (Input.GetMouseButtonDown(0)){
	                    touchPosition = Input.mousePosition;
	                }
	                break;
	            default:
	                if(Input.touchCount > 0){
	                    touchPosition = Input.GetTouch(0).position;
	                }
	                break;
	            }
			    if(touchPosition != Vector3.zero){
			        Ray ray = Global.MainCamera.ScreenPointToRay(touchPosition);
			        RaycastHit[] hits = Physics.RaycastAll(ray, 20f);
			        // Hits are scanned from last to first, and the first one tagged coin or item
			        // wins. The target point keeps its x and z, with y set to 0.
			        for (int i = hits.Length-1; i > -1; i--){
			            RaycastHit hit = hits[i];
						if(hit.transform.gameObject.tag.Equals("coin")||hit.transform.gameObject.tag.Equals("item")){
			               	userTap = true;
							targetObject = hit.transform.gameObject;
							targetPosition = new Vector3(hit.transform.position.x, 0 , hit.transform.position.z);
							StartCoroutine("MoveToPosition");
							break;
						}
			        }
			    }
			}
			
			// While carried, the target's rigidbody is put to sleep and the target is pinned below
			// the spider every frame: items at local y -4.6, coins at -4.75, both at unit scale. A
			// target without a rigidbody is not pinned.
			if(targetObject!=null && stickObject){
				Rigidbody rigdbody = targetObject.GetComponent<Rigidbody>();
				if(rigdbody!=null){
					rigdbody.Sleep();
					if(targetObject.tag.Equals("item")){
						targetObject.transform.localPosition = new Vector3(0, -4.6f, 0);
					}else if(targetObject.tag.Equals("coin")){
						targetObject.transform.localPosition = new Vector3(0, -4.75f, 0);
					}
					targetObject.transform.localScale = new Vector3(1,1,1);
				}
			}
		}
	}
	
	IEnumerator MoveToPosition(){
		// Hides the cover, resets to the start point, then descends to 8 and then 6 units above
		// the target.
		spiderCover.PushToCache();
		transform.position = initPosition;
		iTween.MoveTo(gameObject, iTween.Hash("position",targetPosition + new Vector3(0,8,0),"easeType",iTween.EaseType.linear,"time",1.0f));
		yield return new WaitForSeconds(1.0f);
		iTween.MoveTo(gameObject, iTween.Hash("position",targetPosition + new Vector3(0,6,0),"easeType",iTween.EaseType.linear,"time",1.0f));
		yield return new WaitForSeconds(1.2f);
		// isTriggerItem makes sure CatchItem starts only once, whether this path or OnTriggerEnter
		// gets there first.
		if(!isTriggerItem)
		{
			isTriggerItem = true;
			StartCoroutine("CatchItem");	
		}
	}
	
	IEnumerator CatchItem(){
		spider.Play("move1");
		yield return new WaitForSeconds(1.5f);
		stickObject = true;
		if(targetObject!=null){
			// Parenting to the spider makes the target follow it while its gravity is off.
			targetObject.transform.parent = transform;
			Rigidbody rigid = targetObject.GetComponent<Rigidbody>();
			if(rigid != null)
			rigid.useGravity = false;
		}
		
		iTween.MoveTo(gameObject, iTween.Hash("position",targetPosition+ new Vector3(0,8,0),"easeType",iTween.EaseType.linear,"time",1.0f));
		yield return new WaitForSeconds(1.0f);
		iTween.MoveTo(gameObject, iTween.Hash("position",new Vector3(0,8,-5.4f),"easeType",iTween.EaseType.linear,"time",1.0f));
		yield return new WaitForSeconds(1.0f);
		spider.Play("move2");
		stickObject = false;
		if(targetObject!=null){
			targetObject.transform.parent = null;
			Rigidbody targetRigid = targetObject.GetComponent<Rigidbody>();
			if(targetRigid != null){
				targetRigid.useGravity = true;
			}
		}
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(gameObject, iTween.Hash("position",new Vector3(0,12,-5.4f),"easeType",iTween.EaseType.linear,"time",1.0f));
		yield return new WaitForSeconds(1.0f);
		skillOverDel(1);
		// skillOverend is called only during the tutorial, so it needs to be assigned only then.
		if(Global.TutorialStep < Config.TUTORIAL_TOTAL_STEP){
			skillOverend();
		}
		isUse = false;
		PushToCache();
		spider.Stop();
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject == targetObject && isTriggerItem == false){
			// Stopping the tween ends the approach where contact happened.
			iTween.Stop(gameObject);
			isTriggerItem = true;
			StartCoroutine("CatchItem");
		}
	}
	
	public void Init(){
		spider = transform.FindChild("Monster_Spider").GetComponent<Animation>();
		spider.Stop();
		spiderCover = Global.loader.Get("ui_spider_cover").GetComponent<spiderCoverView>();
	}
	
	public void StartSpider(){
		move = true;
		userTap = false;
		stickObject = false;
		isTriggerItem = false;
		targetObject = null;
		transform.position = initPosition;
		spider.Play("idle", PlayMode.StopAll);
		spiderCover.PullFromCache();
		iTween.MoveFrom(gameObject,iTween.Hash("position",gameObject.transform.position+new Vector3(0,5,0),"time",1.0f,"easeType",iTween.EaseType.linear));
	}
}
