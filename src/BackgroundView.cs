/*
 * Drifts the background cloud: every 30 seconds it jumps 12 units left of its start and glides at
 * constant speed to 12 units right over 20 seconds.
 */
using UnityEngine;

public class BackgroundView : MonoBehaviour {
	
	private GameObject cloud;
	private Vector3 initPosition;
	
	void Start () {
		cloud = transform.FindChild("cloud").gameObject;
		initPosition = cloud.transform.position;
		InvokeRepeating("MoveCloud",0,30);
		if(Yodo1Manager.isCtays){
			// When Yodo1Manager.isCtays is set, the cloud is hidden, but the move keeps being
			// scheduled.
			cloud.SetActiveRecursively(false);
		}
	}
	
	private void MoveCloud(){
		cloud.transform.position = initPosition - new Vector3(12,0,0);
		iTween.MoveTo(cloud,iTween.Hash("position",initPosition + new Vector3(12,0,0),"time",20.0f,"easeType",iTween.EaseType.linear));
	}
}
