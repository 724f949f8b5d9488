/*
 * Sets its object's alpha to the alpha field at once, both on wake and whenever SetFade is called.
 */
using UnityEngine;

public class CoverrView : MonoBehaviour
{
    public float alpha = 0.3f;

    void Awake()
    {
        SetFade();
    }

    public void SetFade()
    {
        iTween.FadeTo(gameObject, alpha, 0);
    }
}
