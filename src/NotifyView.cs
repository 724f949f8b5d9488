/*
 * Slides a notification in from 10 units left over 0.5 seconds, slides it 10 units right at 1.5
 * seconds and destroys it at 2 seconds. info must be set before Start to replace the text.
 */
using UnityEngine;

public class NotifyView : MonoBehaviour {
    public string info;
    Vector3 initPosition;

    void Start() {
        if (!string.IsNullOrEmpty(info)) {
            GetComponent<SpriteText>().Text = info;
        }

        initPosition = transform.position;
        Invoke("MoveIn", 0f);
        Invoke("MoveOut", 1.5f);
        this.Invoke("Destroy", 2f);
    }

    void MoveIn() {
        iTween.MoveFrom(gameObject, initPosition - new Vector3(10f, 0f, 0f), 0.5f);
    }

    void MoveOut() {
        iTween.MoveTo(gameObject, initPosition + new Vector3(10f, 0f, 0f), 0.5f);
    }

    void Destroy() {
        GameObject.Destroy(gameObject);
    }
}
