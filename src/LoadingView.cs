/*
 * Loading overlay that starts hidden. Show activates it and schedules AutoHide, which deactivates
 * it after maxShowTime seconds (10 by default) unless Hide already ran.
 */
using UnityEngine;
using System.Collections;

public class LoadingView : MonoBehaviour {
    public float maxShowTime = 10f;
    private bool autoHide;
    CoverrView coverView;

    void Awake() {
        gameObject.SetActiveRecursively(false);
        coverView = transform.FindChild("backcover").GetComponent<CoverrView>();
    }

    public void Show() {
        autoHide = true;
        coverView.SetFade();
        gameObject.SetActiveRecursively(true);
        StartCoroutine("AutoHide");
    }

    public void Hide() {
        autoHide = false;
        gameObject.SetActiveRecursively(false);
        StopCoroutine("AutoHide");
    }

    public bool IsShow() {
        return gameObject.active;
    }

    IEnumerator AutoHide() {
        yield return new WaitForSeconds(maxShowTime);

        // Both checks keep the timer from acting on an overlay that was already hidden through
        // Hide.
        if (gameObject.active && autoHide) {
            gameObject.SetActiveRecursively(false);
        }
    }
}
