/*
 * Builds a scrolling checklist in Awake with one row per entry of SystemConfig.CheckList. BindData
 * then marks each row done or not from the comma-separated ids in
 * Global.UserData.completeChecklist by swapping the depth of its yes and no icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIChecklistView : MonoBehaviour, IUIView
{
    private Transform content;
    private UIScrollList scrollList;
    private IList<UICheckItemVIew> checkItemList;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        checkItemList = new List<UICheckItemVIew>();
        content = transform.FindChild("content");
        scrollList = content.FindChild("scrolllist").GetComponent<UIScrollList>();

        // Each row is a new instance of the checklist item prefab. It gets its model and
        // description and is added both to checkItemList and to the scroll list.
        foreach (CheckModel checkModel in SystemConfig.CheckList)
        {
            GameObject itemGo = Instantiate(Resources.Load("Prefab/UI/ui_checklist_item")) as GameObject;
            UICheckItemVIew view = itemGo.AddComponent<UICheckItemVIew>();
            view.checkModel = checkModel;
 
            itemGo.transform.FindChild("description").GetComponent<SpriteText>().Text = checkModel.Description;
            checkItemList.Add(view);
            scrollList.AddItem(itemGo);
        }
    }

    public void OnClickClose()
    {
        GetComponent<UIContentView>().Close();
    }

    public void BindData()
    {
        // Ids are compared as strings, so "3,7" marks the rows with Id 3 and Id 7. An empty list
        // yields one empty entry that matches no row.
        string [] checkedIds = Global.UserData.completeChecklist.Split(',');
        foreach (UICheckItemVIew viewItem in checkItemList)
        {
            bool isChecked = false;
            if (checkedIds.Length > 0)
            {
                foreach (string checkedId in checkedIds)
                {
                    if (checkedId == viewItem.checkModel.Id.ToString())
                    {
                        isChecked = true;
                        break;
                    }
                }
            }

            // Both icons share x and y and differ only in z: -0.5 for the icon meant to show and
            // 1.0 for the other.
            if (isChecked)
            {
                viewItem.transform.FindChild("icon_no").localPosition = new Vector3(-2.0f, 0.026f, 1.0f);
                viewItem.transform.FindChild("icon_yes").localPosition = new Vector3(-2.0f, 0.026f, -0.5f);
            }
            else
            {
                viewItem.transform.FindChild("icon_yes").localPosition = new Vector3(-2.0f, 0.026f, 1.0f);
                viewItem.transform.FindChild("icon_no").localPosition = new Vector3(-2.0f, 0.026f, -0.5f);
            }

            
        }
    }
}
