/*
 * Hands out game objects by name and moves them between this holder and the scene object named
 * "Model". Awake fills a coin pool with 50 coins and caches the transforms that Get, Pull and Push
 * rely on. Pull moves non-coin objects under Model, and Push returns objects here; coins go back
 * to the pool in a reset state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceLoader : MonoBehaviour {

	Transform model;
	Transform resource;
	Transform coin_pool;
	void Awake () {
		model = GameObject.Find ("Model").transform;
		resource = this.transform;
		coin_pool = resource.FindChild ("coin_pool");
		for (int i = 0; i < 50; i++) {
			GameObject obj = GameObject.Instantiate (Resources.Load ("Prefab/Coin/coin")) as GameObject;
			obj.transform.parent = coin_pool;
			obj.transform.localPosition=Vector3.zero;
			obj.name = "coin";
		}
		#region static element
		Global.ui_Alert=Get("ui_alert").GetComponent<UIPopView>();
		#endregion
	}
	public GameObject Get(string name){
		return Get(name, false);
	}
	public GameObject Get(string name, bool isPull){
		GameObject obj = null;
		switch (name) {
		case "coin":
		case "coin_sliver":
			// When no child of this name is left in the pool, a new instance is made, so coin
			// names always resolve.
			if(coin_pool.FindChild(name)==null)
			{
				GameObject newCoin = GameObject.Instantiate (Resources.Load ("Prefab/Coin/"+name)) as GameObject;
				newCoin.transform.parent = coin_pool;
				newCoin.name=name;
			}
			obj = coin_pool.FindChild(name).gameObject;
			break;
		default:
			obj = resource.FindChild(name).gameObject;
			break;
		}
		if (isPull) {
			Pull(obj);
		}
		return obj;
	}
	//get a prefab and create if not exits
	public GameObject Get(string name, bool isPull, bool isCreate){
		GameObject obj = null;
		// A path like "A/B" becomes the child name "A_B", which is also the name given to a new
		// instance.
		string prefabName = name.Replace ("/", "_");
		Transform childTransform = resource.FindChild (prefabName);
		if (childTransform==null) {
			// Without isCreate, a missing child gives null, and Pull is skipped.
			if(isCreate)
			{
				obj = GameObject.Instantiate (Resources.Load (name)) as GameObject;
				obj.name=prefabName;
			}
		} else {
			obj=childTransform.gameObject;
		}
		if (isPull&&obj!=null) {
			Pull(obj);
		}
		return obj;
	}
	//移动到创建场景
	public void Pull(GameObject obj){
		switch (obj.name) {
			case "coin":
			case "coin_sliver":
				break;
			default:
				// Restoring the local position keeps the same offset under the new parent.
				Vector3 localPosition=obj.transform.localPosition;
				obj.transform.parent = model;
				obj.transform.localPosition=localPosition;
				break;
		}
	}
	//移动到初始化场景
	public void Push(GameObject obj){
		switch (obj.name) {
			case "coin":
			case "coin_sliver":
			Transform coinTransform=obj.transform;
			coinTransform.parent=coin_pool;
			coinTransform.localPosition=Vector3.zero;
			// Rotation, scale and layer are reset so a pooled coin comes back in a default state.
			coinTransform.rotation=Quaternion.Euler(Vector3.zero);
			coinTransform.localScale=new Vector3(1f, 1f, 1f);
			obj.layer=coin_pool.gameObject.layer;
				break;
			default:
				Vector3 localPosition=obj.transform.localPosition;
				obj.transform.parent = resource;
				obj.transform.localPosition=localPosition;
				break;
		}
	}
}
