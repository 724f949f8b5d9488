// Stand-in for the EZ GUI control kit (Above and Beyond Software's GUI package for Unity): the
// classes the game's scripts use (UIButton, UIStateToggleBtn, UISlider, SpriteText, PackedSprite,
// UIScrollList, UIListItemContainer, UIManager, POINTER_INFO, IUIObject and the input and
// value-changed delegates), in EZ GUI's global namespace and with only the members the scripts
// call. Nothing is drawn: a control keeps the fields the code sets (text, value, state, the script
// and method to invoke), and OnInput(ref POINTER_INFO) stands in for a touch on it (the host's
// `click` command sends a TAP through it).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// What a pointer (touch or mouse) did to a control this frame.
public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        NO_CHANGE,
        TAP
    }

    public INPUT_EVENT evt;
}

// A control as the value-changed delegate receives it.
public interface IUIObject
{
    Transform transform { get; }
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

// The base of the controls: the input delegates, the value-changed delegate, the script and method
// to invoke on a tap, and the control's text.
public abstract class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
    // On a TAP, methodToInvoke is called by name (no argument) on this script when both are set.
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;

    EZInputDelegate inputDelegate;
    EZValueChangedDelegate changeDelegate;
    string text = string.Empty;

    public virtual string Text
    {
        get { return text; }
        set { text = value; }
    }

    public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }

    public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }

    // A pointer event on the control. The input delegates hear every event; a TAP then moves a
    // toggle to its next state, calls methodToInvoke on scriptWithMethodToInvoke, and last calls
    // the value-changed delegate with the control. A control that is not active (with all its
    // parents) can't be touched and ignores the event.
    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (!gameObject.activeInHierarchy) return;

        if (inputDelegate != null) inputDelegate(ref ptr);

        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        OnTap();

        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            InvokeByName(scriptWithMethodToInvoke, methodToInvoke);

        if (changeDelegate != null) changeDelegate(this);
    }

    // What a tap does to the control itself, before the method and the delegate are called.
    protected virtual void OnTap() { }

    // As MonoBehaviour.Invoke finds it: a method of that name with no parameter, public or not,
    // on the script's class or a base class.
    static void InvokeByName(MonoBehaviour script, string methodName)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
        Debug.LogError("Trying to Invoke method: " + script.GetType().Name + "." + methodName + " couldn't be called.");
    }
}

public class UIButton : AutoSpriteControlBase
{
}

// A button with two states that a tap moves on in turn (0, 1, 0, ...).
public class UIStateToggleBtn : AutoSpriteControlBase
{
    const int StateCount = 2;
    int curStateIndex;

    public int StateNum => curStateIndex;

    public void SetState(int s)
    {
        curStateIndex = ((s % StateCount) + StateCount) % StateCount;
    }

    protected override void OnTap()
    {
        curStateIndex = (curStateIndex + 1) % StateCount;
    }
}

// A bar whose value runs from 0 to 1.
public class UISlider : AutoSpriteControlBase
{
    float m_value;

    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }
}

public class SpriteText : MonoBehaviour
{
    string text = string.Empty;

    public string Text
    {
        get { return text; }
        set { text = value; }
    }
}

public class PackedSprite : MonoBehaviour
{
    public float width;
    public float height;
}

// The container of a list item (the game's list item prefabs hold one).
public class UIListItemContainer : MonoBehaviour
{
}

// A list of items.
public class UIScrollList : MonoBehaviour
{
    readonly List<GameObject> items = new List<GameObject>();

    // Puts the item under the list, below the items already there (one unit apart).
    public void AddItem(GameObject itemGO)
    {
        if (itemGO == null) return;
        items.RemoveAll(i => i == null);
        itemGO.transform.parent = transform;
        itemGO.transform.localPosition = new Vector3(0, -items.Count, 0);
        items.Add(itemGO);
    }

    // Nothing is drawn, so there is nothing to scroll: the items stay where AddItem put them.
    public void ScrollToItem(int index, float scrollTime) { }

    public void ScrollToItem(UIListItemContainer item, float scrollTime) { }
}

// A camera that the GUI's rays are cast from.
public class EZCameraSettings
{
    public Camera camera;
}

public class UIManager : MonoBehaviour
{
    public Camera rayCamera;
    public EZCameraSettings[] uiCameras = new EZCameraSettings[] { new EZCameraSettings() };
}
