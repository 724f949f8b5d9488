/*
 * Swings the weapon's Arrow child back and forth about the z axis while playing, turning it around
 * at fixed bounds, and can show or hide the whole weapon object.
 */
using UnityEngine;


public class WeaponView : MonoBehaviour,IView {

    public GameObject arrow;

    public bool direction;

    private bool move = false;

    public void Destroy(){
        Destroy(gameObject);
    }

    public void Play(){
        // Play does nothing while the object is inactive, so a hidden weapon is resumed through
        // Display(false), which sets move itself.
        if(gameObject.active)
        {
            move = true;
        }
    }

    public void Pause(){
        move = false;
    }

    public void Display(bool hide)
    {
        move = !hide;
        gameObject.SetActiveRecursively(!hide);
    }

    void Start() {
        direction = true;
        
        // Arrow must be a direct child, because Update reads it every frame.
        arrow = transform.FindChild("Arrow").gameObject;
    }

    void Update()
    {
        if (move)
        {
            if (direction)
            {
                // When sweeping down, eulerAngles reports -30 as 330, so any angle from 300 to 330
                // snaps the arrow to exactly -30 and turns it around; the wide window means a
                // frame that overshoots 330 is still caught.
                if (arrow.transform.rotation.eulerAngles.z <= 330.0f)
                {
                    if (arrow.transform.rotation.eulerAngles.z >= 300.0f)
                    {
                        direction = false;
                        arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -30));
                    }
                }
            }


            if (!direction)
            {
                // When sweeping up, the same snap happens at +30, so the arrow stays between -30
                // and +30 degrees.
                if (arrow.transform.rotation.eulerAngles.z <= 60.0f)
                {
                    if (arrow.transform.rotation.eulerAngles.z >= 30.0f)
                    {
                        direction = true;
                        arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 30));
                    }
                }
            }
            if (direction)
            {
                // Turns 45 degrees per second times WEAPON_ROTATE_VELOCITY; direction true lowers
                // z, false raises it.
                arrow.transform.Rotate(0, 0, -45 * Time.deltaTime * Config.WEAPON_ROTATE_VELOCITY);
            }
            else
            {
                arrow.transform.Rotate(0, 0, 45 * Time.deltaTime * Config.WEAPON_ROTATE_VELOCITY);
            }
        }
    }

}
