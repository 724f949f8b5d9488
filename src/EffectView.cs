/*
 * Fires one burst from each child's particle emitter, or from its own emitter when it has no
 * children. It then hides itself through Global.loader after one second.
 */
using UnityEngine;

public class EffectView : MonoBehaviour
{
    public void Show()
    {
        ParticleEmitter emitter = null;
        int childCount = transform.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                emitter = transform.GetChild(i).GetComponent<ParticleEmitter>();
                if (emitter)
                    emitter.Emit();
            }
        }
        else
        {
            emitter = transform.GetComponent<ParticleEmitter>();
            if (emitter)
                emitter.Emit();
        }
        Global.loader.Pull(gameObject);
        Invoke("Hide", 1f);
    }

    public void Hide()
    {
        Hide(false);
    }
    
    public void Hide(bool destroy)
    {
        // Hide(false), the one the delayed call uses, pushes the object back to the loader; only
        // Hide(true) destroys it.
        if (destroy)
       	 Destroy(gameObject);
        else
        	Global.loader.Push(gameObject);
    }
}
