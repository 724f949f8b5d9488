using UnityEngine;
/// <summary>
/// Awake and Close have empty bodies, so btn and overDel are never used here.
/// </summary>
public class UIGuideOver:MonoBehaviour {
	public OnClickOver overDel;
	public delegate void OnClickOver();
	private UIButton btn;
	private void Awake() {
	}
	
	public void Close() {
	}
}
