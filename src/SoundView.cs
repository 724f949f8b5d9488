/*
 * Start caches the AudioSource and either plays at once or leaves Update to count up to delayTime
 * before calling Play. A check every 0.1 s then destroys the object after a played non-looping
 * clip stops. RePlay restarts the clip from the beginning.
 */
using UnityEngine;

/// <summary>
/// Plays its AudioSource after delayTime when playOnStart is set (else on Play) and destroys its
/// own GameObject once a non-looping clip has finished.
/// </summary>
public class SoundView : MonoBehaviour, IView
{
    public bool playOnStart;
    public float delayTime;

    private bool played = false;
    private AudioSource audioSource;
    private float addTime = 0;
    #region IView implementation

    public void Destroy()
    {
        Object.Destroy(gameObject);
    }

    public void Play()
	{
		// audioSource is set in Start or RePlay, so Play needs one of them to have run first.
		audioSource.Play();
        played = true;
    }

    public void Pause()
    {
        return;
    }

    public void RePlay()
    {
        played = false;
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.Stop();
        audioSource.Play();
        played = true;
    }

    #endregion

    #region MonoBehaviour

    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        if (playOnStart)
        {
            if (delayTime == 0)
            {
				audioSource.Play();
                played = true;
            }
        }
        InvokeRepeating("CheckSource", 0, 0.1f);
    }

    void Update()
    {
        addTime += Time.deltaTime;
        // With a delay of 0, Start has already played the clip and set played, so this never plays
        // it twice.
        if (playOnStart && addTime > delayTime && !played)
        {
            Play();
        }
    }

    private void CheckSource()
    {
        // This check never destroys a looping clip.
        if (!audioSource.loop && played && !audioSource.isPlaying)
        {
            Destroy();
        }
    }

    #endregion
}
