/*
 * Shared contract for scene views such as bullets and weapons: destroy, pause and play.
 */
using UnityEngine;

public interface IView
{
    void Destroy();
    void Pause();
    void Play();
}
