/*
 * Shows the level-up banner from the pool. The text drops in from 4 units above, shakes, and rises
 * 5 units starting at 2.5 seconds. Close runs 2.6 seconds after Open to put the text back and
 * return the view to the cache.
 */
using UnityEngine;
using System.Collections;

public class LevelupView : MyBehaviour {
    Vector3 initTxtPosition;
    Transform txt;

    void Awake() {
        init();
        txt = myTransform.FindChild("txt");
        initTxtPosition = txt.localPosition;
    }

    public void Open() {
        PullFromCache();
        // Reset first so MoveFrom works from the stored layout position even if the text was left
        // moved.
        txt.localPosition = initTxtPosition;
        iTween.MoveFrom(txt.gameObject, gameObject.transform.position + new Vector3(0f, 4f, 0f), 0.5f);
        iTween.ShakeScale(txt.gameObject, iTween.Hash("amount", new Vector3(1f, 1f, 1f), "delay", 0.5f, "time", 1f));
        iTween.MoveTo(txt.gameObject, iTween.Hash("position", gameObject.transform.position + new Vector3(0f, 5f, 0f), "time", 0.5f, "delay", 2.5f));
        Invoke("Close", 2.6f);
    }

    public void Close() {
        txt.localPosition = initTxtPosition;
        PushToCache();
    }

    /// <summary>
    /// Spawns three level_up effects under this view at fixed world positions, 1, 1.3 and 1.6
    /// seconds after it starts.
    /// </summary>
    IEnumerator Effect () {
        yield return new WaitForSeconds(1f);
        GameObject eff1 = UnityFactory.CreateEffect("level_up");
        eff1.transform.parent = this.transform;
        eff1.transform.position = new Vector3(0, 3.934783f, -6.240232f);

        yield return new WaitForSeconds(0.3f);
        GameObject eff2 = UnityFactory.CreateEffect("level_up");
        eff2.transform.parent = this.transform;
        eff2.transform.position = new Vector3(-0.3036289f, 4.339621f, -5.936603f);

        yield return new WaitForSeconds(0.3f);
        GameObject eff3 = UnityFactory.CreateEffect("level_up");
        eff3.transform.parent = this.transform;
        eff3.transform.position = new Vector3(0.4048388f, 4.491436f, -5.936603f);
    }
}
