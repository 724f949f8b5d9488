/*
 * Holds an about panel whose only action is closing through the sibling UIContentView.
 */
using UnityEngine;

public class UIAboutView : MonoBehaviour, IUIView
{
    private Transform content;
    private UIScrollList scrolllist;


    void Start()
    {
        content = transform.FindChild("content");
        scrolllist = content.FindChild("scrolllist").GetComponent<UIScrollList>();
    }
	
   

    public void OnClickClose()
    {
        GetComponent<UIContentView>().Close();
    }
}
