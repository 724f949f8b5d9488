/*
 * Scrolls two belt segments to the right while playing and recycles the leading segment, so the
 * pair loops without end.
 */
using UnityEngine;

public class BeltView : MonoBehaviour, IView
{
    private bool move = false;
    private GameObject mainBeltGo;
    private GameObject secondBeltGo;

    #region IView implementation

    public void Destroy()
    {
        Object.Destroy(gameObject);
    }

    public void Play()
    {
        move = true;
    }

    public void Pause()
    {
        move = false;
    }

    #endregion

    #region MonoBehaviour

    void Start()
    {
        // The child at exactly world x 0 becomes the main segment. Any other child becomes the
        // second, and the last one wins if there are several.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (child.transform.position.x == 0)
            {
                mainBeltGo = child;
            }
            else
            {
                secondBeltGo = child;
            }
        }
    }

    void Update()
    {
        if (move)
        {
            mainBeltGo.transform.Translate(Vector3.right * Config.BELT_VELOCITY * Time.deltaTime);
            secondBeltGo.transform.Translate(Vector3.right * Config.BELT_VELOCITY * Time.deltaTime);

            // Once the trailing segment passes x 0, the leading one is sent back to
            // Config.BELT_INIT_POSITION and the two swap roles. The test therefore always watches
            // the segment behind.
            if (secondBeltGo.transform.position.x > 0)
            {
                mainBeltGo.transform.localPosition = Config.BELT_INIT_POSITION;
                GameObject swap = mainBeltGo;
                mainBeltGo = secondBeltGo;
                secondBeltGo = swap;
                swap = null;
            }
        }
    }

    #endregion
}
