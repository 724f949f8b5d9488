/*
 * Shows a collected item. Start builds a 2D icon for itemId under the "item" child and raises the
 * view 3 units. Two seconds later it calls destroyDel, lowers the view again and destroys it when
 * the 0.4-second slide ends.
 */
using UnityEngine;
using System.Collections;

public class ItemGetView : MonoBehaviour {
	
	public delegate void DestroyDelegate();
	public DestroyDelegate destroyDel;
	
	public int itemId;
	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void Init(){
		GameObject item = UnityFactory.Create2DItem(itemId);
		item.transform.parent = transform.FindChild("item");
		item.transform.localPosition = new Vector3(0,0,-0.1f);
		item.transform.localScale = new Vector3(1,1,1);
		item.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// Copying the layer keeps the icon on the same rendering layer as the view.
		item.layer = gameObject.layer;
		
		iTween.MoveTo(gameObject,iTween.Hash("position",gameObject.transform.position+new Vector3(0,3,0),"time",0.4f));
		StartCoroutine(Destroy());
		
	}
	
	IEnumerator Destroy(){
		yield return new WaitForSeconds(2.0f);
		// destroyDel must be assigned before the two seconds pass.
		destroyDel();
		iTween.MoveTo(gameObject,iTween.Hash("position",gameObject.transform.position-new Vector3(0,3,0),"time",0.4f));
		GameObject.Destroy(gameObject,0.4f);
	}
}
