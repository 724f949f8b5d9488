using UnityEngine;
/// <summary>
/// Awake and Close have empty bodies, so btn and tover are never used here.
/// </summary>
public class UIGuideOver:MonoBehaviour {
	public OnClickOver tover;
	public delegate void OnClickOver();
	private UIButton btn;
	private void Awake() {
	}
	
	public void Close() {
	}
}
