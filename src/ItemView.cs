/*
 * Polls its height ten times a second from Start and reports through itemFallDel once it drops
 * below Config.COIN_DROP_HEIGHT, the same threshold coins use.
 */
using UnityEngine;

public class ItemView : MonoBehaviour
{
    public int itemId;
    public delegate void ItemFallDelegate(ItemView itemView);
    public ItemFallDelegate itemFallDel;

    private bool isFall = false;

    #region IView implementation

    public void Destroy()
    {
        Object.Destroy(gameObject);
    }

    public void Play()
    {

    }

    public void Pause()
    {

    }

    #endregion

    #region MonoBehaviour

    void Start()
    {
        InvokeRepeating("Check", 0, 0.1f);
    }

    private void Check()
    {
        if (!isFall)
        {
            if (transform.position.y < Config.COIN_DROP_HEIGHT)
            {
                // itemFallDel must be assigned before the item drops, and isFall limits the report
                // to one.
                itemFallDel(this);
                isFall = true;
            }
        }
    }
    #endregion
}
