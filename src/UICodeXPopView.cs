/*
 * Shows one monster's codex popup. Init needs model set beforehand; it loads the monster's 2D
 * prefab and description prefab by model.Id and makes the background button close the popup.
 */
using UnityEngine;

public class UICodeXPopView : MonoBehaviour
{
    public delegate void OnCloseDelegate();
    public MonsterModel model;
    private Transform content;

    public OnCloseDelegate onCloseDel;
     
    public void Init()
    {
        content = transform.FindChild("content");

        // Prefab paths are built from the id, so monster 5 loads Prefab/monster2D/monster_5 and
        // Prefab/MonsterDes/5.
        GameObject pic = Instantiate(Resources.Load("Prefab/monster2D/monster_" + model.Id.ToString())) as GameObject;

        pic.transform.parent = content.FindChild("pic");
        pic.transform.localPosition = Vector3.zero;
        pic.transform.localScale = new Vector3(1, 1, 1);

        content.FindChild("name").GetComponent<SpriteText>().Text = model.Name;
        content.FindChild("bg").GetComponent<UIButton>().scriptWithMethodToInvoke = this;
        content.FindChild("bg").GetComponent<UIButton>().methodToInvoke = "OnClickClose";


        GameObject description = Instantiate(Resources.Load("Prefab/MonsterDes/" + model.Id.ToString())) as GameObject;
        description.transform.parent = content;
        description.transform.localPosition = new Vector3(0, -2.53f, -0.1f);
        description.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    ///  关闭
    /// </summary> 
    public void OnClickClose()
    {
        if (onCloseDel != null)
        {
            onCloseDel();
        } 

        // Clearing the method name stops further background clicks from reaching this method while
        // the popup is destroyed through UIPopView.
        content.FindChild("bg").GetComponent<UIButton>().methodToInvoke = string.Empty;
        GetComponent<UIPopView>().Destroy();
    }


    /// <summary>
    /// Makes background clicks do nothing for one second, after which ResetToClick restores
    /// closing.
    /// </summary>
    public void InvokeToClick()
    {
        content.FindChild("bg").GetComponent<UIButton>().methodToInvoke = string.Empty;

        Invoke("ResetToClick", 1);
    }

    void ResetToClick()
    {
        content.FindChild("bg").GetComponent<UIButton>().methodToInvoke = "OnClickClose";
    }
}
