/*
 * Four pooled effects that each play a fixed iTween sequence in Open and schedule their own Close.
 * Open always starts with PullFromCache, and the Close it schedules hands the object back with
 * PushToCache, so each Open is paired with exactly one delayed Close.
 */
using UnityEngine;

public class ItemLostEffectView : MyBehaviour
{
    private Vector3 localScale;
    private float showTime;

    void Awake()
    {
        init();
        localScale = myTransform.localScale;
        showTime = 0.3f;
    }

    public void Open()
    {
        PullFromCache();
        // Pop sequence with showTime 0.3 runs in three steps. The object grows from zero for about
        // 0.214 s, overshoots to 1.2 times the stored scale over the next 0.043 s, then settles
        // back over the last 0.043 s, ending at 0.3 s.
        iTween.ScaleFrom(gameObject, iTween.Hash(
            "scale", Vector3.zero,
            "time", showTime * 5 / 7,
            "easetype", iTween.EaseType.linear
        ));
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", localScale * 1.2f,
            "time", showTime * 1 / 7,
            "easetype", iTween.EaseType.linear,
            "delay", showTime * 5 / 7
        ));
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", localScale,
            "time", showTime * 1 / 7,
            "easetype", iTween.EaseType.linear,
            "delay", showTime * 6 / 7
        ));
        Invoke("Close", 0.8f);
    }

    public void Close()
    {
        myTransform.rotation = Quaternion.Euler(Vector3.zero);
        PushToCache();
    }
}

public class PullCenterView : MyBehaviour
{
    GameObject child;

    void Awake()
    {
        init();
        child = myTransform.GetChild(0).gameObject;
    }

    public void Open()
    {
        PullFromCache();
        // -900 degrees is two and a half turns, timed to end as Close runs at 2.5 s.
        iTween.RotateTo(myGameObject, iTween.Hash(
            "rotation", new Vector3(0, 0, -900f),
            "time", 2.5f,
            "easeType", iTween.EaseType.linear
        ));
        iTween.ScaleFrom(child, iTween.Hash(
            "scale", new Vector3(0, 0, 0),
            "time", 0.5f,
            "easeType", iTween.EaseType.linear
        ));
        iTween.FadeFrom(child, iTween.Hash(
            "alpha", 0f,
            "time", 1
        ));
        // The fade-out starts at 2 s and lasts 0.5 s, so the child is invisible when Close runs at
        // 2.5 s.
        iTween.FadeTo(child, iTween.Hash(
            "alpha", 0f,
            "time", 0.5f,
            "delay", 2
        ));
        Invoke("Close", 2.5f);
    }

    public void Close()
    {
        PushToCache();
        myTransform.localScale = new Vector3(1f, 1f, 1f);
        // Time 0 resets alpha to 1 at once. The next Open's FadeFrom animates towards the current
        // alpha, and the previous fade-out left it at 0.
        iTween.FadeTo(myGameObject, 1, 0);
    }
}

public class PullLightView : MyBehaviour
{
    GameObject child;

    void Awake()
    {
        init();
        child = myTransform.GetChild(0).gameObject;
    }

    public void Open()
    {
        PullFromCache();
        iTween.RotateTo(myGameObject, iTween.Hash(
            "rotation", new Vector3(0, 0, 900f),
            "time", 2.5f,
            "easeType", iTween.EaseType.linear
        ));
        iTween.FadeFrom(child, iTween.Hash(
            "alpha", 0f,
            "time", 1f
        ));
        iTween.FadeTo(child, iTween.Hash(
            "alpha", 0f,
            "time", 0.2f,
            "delay", 1.4f
        ));
        Invoke("Close", 2.5f);
    }

    public void Close()
    {
        PushToCache();
        myTransform.localScale = new Vector3(1f, 1f, 1f);
        iTween.FadeTo(myGameObject, 1, 0);
    }
}

public class SlotEffectView : MyBehaviour
{
    void Awake()
    {
        init();
    }

    public void Open()
    {
        PullFromCache();
        iTween.FadeFrom(gameObject, 0, 1);
        iTween.RotateFrom(gameObject, new Vector3(90, 0, 0), 1);
        // Close runs 0.5 s after both 1 s tweens end and zeroes the rotation before the object
        // goes back to the cache.
        Invoke("Close", 1.5f);
    }

    public void Close()
    {
        myTransform.rotation = Quaternion.Euler(Vector3.zero);
        PushToCache();
    }
}
