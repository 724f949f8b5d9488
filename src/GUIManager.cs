using UnityEngine;

//界面管理
public class GUIManager : MonoBehaviour, IEventListener
{
    //最后一次打开或关闭界面的时间
    public static float OpenUiTime;

    public bool HandleEvent(IEvent evt)
    {
        return false;
    }
}
