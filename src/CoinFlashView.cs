/*
 * A pooled flash effect that leaves the cache on Open and returns to it one second later.
 */
using UnityEngine;

public class CoinFlashView : MyBehaviour
{
    public void Close()
    {
        PushToCache();
    }

    public void Open()
    {
        PullFromCache();

        Invoke("Close", 1.0f);
    }

    void Awake()
    {
        init();
    }
}
