/*
 * Awake sets up the physics and a polling loop that runs every 0.2 s, and Check reports the drop
 * through coinFallDel. Destroy removes the Rigidbody and this component before pushing the object
 * back to the cache.
 */
using UnityEngine;

/// <summary>
/// A falling pickup that reports itself once after dropping below Config.COIN_DROP_HEIGHT.
/// </summary>
public class CoinView : MyBehaviour, IView
{
    public enum CoinType
    {
        Coin,
        Full,
        XP,
        Skill
    }

    public int value;
    public CoinType coinType;

    public delegate void CoinFallDelegate(CoinView coinView);
    public CoinFallDelegate coinFallDel;

    private bool isFall = false;
    private Rigidbody rigid;

    void Awake()
    {
        init();
        rigid = rigidbody;
        // Lets the body come to rest once its speed drops under 0.5.
        rigid.sleepVelocity = 0.5f;
        InvokeRepeating("Check", 0, 0.2f);
    }

    private void Init()
    {

    }

    private void Check()
    {
        if (!isFall)
        {
            if (myTransform.position.y < Config.COIN_DROP_HEIGHT)
            {
                // coinFallDel must be assigned before the coin drops, and isFall stops it from
                // firing again on later polls.
                coinFallDel(this);
                isFall = true;
            }
        }
    }

    #region IView implementation

    public void Destroy()
    {
        Object.Destroy(rigid);
        Object.Destroy(this);

        PushToCache();
    }

    public void Play()
    {

    }

    public void Pause()
    {

    }

    #endregion
}
