/*
 * Turns a codex entry's button click into a popDel call carrying its MonsterModel; Init must run
 * first to wire the button.
 */
using UnityEngine;

public class UICodeXItemView : MonoBehaviour
{
    public delegate void CodexPopDelegate(MonsterModel model);
    public MonsterModel model;
    public MonoBehaviour parent;
    public CodexPopDelegate popDel;
    private UIButton btn; 

    public void Init()
    {
        btn = transform.FindChild("btn").GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnOpenPop";
    }

    void OnOpenPop()
    {
        popDel(model);
    } 
}
