using UnityEngine;

public class MyBehaviour : MonoBehaviour {
    public Transform myTransform;
    public GameObject myGameObject;

    public bool isUse;
    public Vector3 initPosition;

    /// <summary>
    /// Must run before PullFromCache or PushToCache, which use myGameObject.
    /// </summary>
    public void init() {

        //Get Current TransForm
        myTransform = transform;

        //Get Current GameObject
        myGameObject = gameObject;

        //Use The Black Object To The Create Object
        isUse = false;

        // Records the local position at init time as the object's starting point.
        initPosition = transform.localPosition;
    }

    /**
     *Pull To GameObject 
     */
    public void PullFromCache()
    {
        Global.loader.Pull(myGameObject);
        // isUse is set only after Pull returns.
        isUse = true;
    }

    /**
     *Push To GameObject
     */
    public void PushToCache()
    {
        Global.loader.Push(myGameObject);
        isUse = false;
    }

 }
