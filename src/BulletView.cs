/*
 * Moves a bullet along moveDirection each frame while it is playing and in the Move state, and
 * reports through outOfRangeDel when it reaches the back of the arena.
 */
using UnityEngine;

public class BulletView : MonoBehaviour, IView {

    public enum BulletState
    {
        Move,
        Stop,
        Freeze
    }

    /// <summary>
    /// Called with hit set to false when the bullet touches arena_back.
    /// </summary>
    public delegate void OutOfRangeDelegate(BulletView view,bool hit);

    public Vector3 moveDirection;

    public OutOfRangeDelegate outOfRangeDel;

    private bool move = false;

    private BulletState state = BulletState.Move;

    void Update()
    {
        if(move && state == BulletState.Move){
            // A per-second direction, scaled by BULLET_VELOCITY.
            transform.Translate(moveDirection * Time.deltaTime * Config.BULLET_VELOCITY);           
        }   
    }

    public void Pause(){
        move = false;
    }

    /// <summary>
    /// Play is the only call that sets state back to Move, so it resumes a bullet after Freeze as
    /// well as after Pause.
    /// </summary>
    public void Play(){
        move = true;
        state = BulletState.Move;
        gameObject.SetActiveRecursively(true);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void Freeze()
    {
        state = BulletState.Freeze;
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Only a collider named arena_back counts here; the bullet stops moving but stays active, and
    /// outOfRangeDel must be assigned before this can happen.
    /// </summary>
    private void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.name == "arena_back")
		{
            state = BulletState.Freeze;
            outOfRangeDel(this, false);
		}
	}

    
}
