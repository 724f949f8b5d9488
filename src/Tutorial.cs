/*
 * Four short-lived tutorial visuals driven by iTween. A label rises 2.5 units and a nice-shot
 * popup fades and scales in, both destroyed after 1 s. A tap hint pulses forever, and a tip closes
 * with its back button.
 */
using UnityEngine;
using System.Collections;

public class TutorialFullAddView : MonoBehaviour
{
    void Start()
    {
        iTween.MoveTo(gameObject, transform.position + new Vector3(0, 2.5f, 0), 1);
        Object.Destroy(gameObject, 1);
    }
}

public class TutorialNiceShotView : MonoBehaviour
{
    void Start()
    {
        iTween.FadeFrom(gameObject, 0, 1);
        iTween.ScaleFrom(gameObject, new Vector3(0, 0, 0), 0.8f);
        Object.Destroy(gameObject, 1);
    }
}

public class TutorialTapView : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        // Alternates between fading out and fading in, 1 s each. The matching waits stop each
        // tween from starting over the one still running, and the loop ends only with the object.
        while (true)
        {
            iTween.FadeTo(gameObject, 0, 1);
            yield return new WaitForSeconds(1);
            iTween.FadeTo(gameObject, 1, 1);
            yield return new WaitForSeconds(1);
        }
    }
}

public class TutorialTipView : MonoBehaviour
{
    private UIButton btn;

    void Awake()
    {
        btn = transform.Find("back").GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "Close";
        iTween.FadeTo(btn.gameObject, 0.8f, 0);
    }

    public void Close()
    {
        Object.Destroy(gameObject);
    }
}
