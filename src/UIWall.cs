using UnityEngine;
public class UIWall : MonoBehaviour
{

    public delegate void OnClickWallrNext();
	// Use this for initialization
	void Awake()
	{
		btn = transform.Find ("close").GetComponent<UIButton> ();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "Close";
    
	}
    public OnClickWallrNext GotoWallNext;

    /// <summary>
    /// GotoWallNext must be assigned before the button is pressed; it runs before the wall object
    /// is destroyed.
    /// </summary>
    public void Close()
	{
       
		GotoWallNext();
		Destroy (gameObject);
	}
    private UIButton btn;
}
