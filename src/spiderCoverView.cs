/*
 * Calls the inherited init from Awake, so setup finishes before any Start call.
 */
using UnityEngine;
public class spiderCoverView : MyBehaviour
{
    void Awake()
    {
        init();
    }

}
