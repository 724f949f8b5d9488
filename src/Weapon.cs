/*
 * Owns the weapon view and its bullets. Init loads the weapon and the id 1 bullet prefab and
 * creates the cache, so it must run before any Fire. Fire spawns or reuses a bullet and sends it
 * off. DestroyBullet, reached on misses and on monster hits, caches or destroys the bullet. Play
 * and Pause pass on to the weapon view and the live bullets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Weapon : MonoBehaviour, IModular
{
    public delegate void BulletOutRangeDelegate();
    public delegate void FireDelegate();

    public BulletModel currentBullet;
    public Object currentBulletObj;
    public WeaponView weaponView;
    public IList<GameObject> bulletList;
    public FireDelegate fireDel;
    public BulletOutRangeDelegate bulletOutDel;

    private Queue cacheBullets;

    #region IModular implementation

    public void Init()
    {
        if (bulletList == null)
        {
            bulletList = new List<GameObject>();
        }
        GameObject go = Object.Instantiate(Resources.Load("Prefab/Model/weapon")) as GameObject;
        weaponView = go.AddComponent<WeaponView>();
        currentBullet = SystemConfig.GetBulletById(1);
        currentBulletObj = Resources.Load("Prefab/Bullet/bullet_" + currentBullet.Id);
        cacheBullets = new Queue();
        weaponView.Display(Global.UserData.freeShooting);
    }

    public void Play()
    {
        weaponView.Play();

        // Removing inside a forward loop shifts later items down, so the index steps back to
        // visit the entry that moved into place.
        for (int i = 0; i < bulletList.Count; i++)
        {
            GameObject go = bulletList[i];
            // Destroyed objects compare equal to null in Unity, so entries whose bullet was
            // destroyed elsewhere are dropped here.
            if (go != null)
            {
                go.GetComponent<BulletView>().Play();
            }
            else
            {
                bulletList.Remove(go);
                i--;
            }
        }
    }

    public void Pause()
    {
        weaponView.Pause();

        for (int i = 0; i < bulletList.Count; i++)
        {
            GameObject go = bulletList[i];
            if (go != null)
            {
                go.GetComponent<BulletView>().Pause();
            }
            else
            {
                bulletList.Remove(go);
                i--;
            }
        }
    }

    // Use arrow.
    public void Fire()
    {
        if (bulletList == null)
        {
            bulletList = new List<GameObject>();
        }

        float eulerZ = 0;
        // Without an arrow, the editor falls back to aiming at the mouse. On other platforms
        // eulerZ stays 0 and the shot goes straight.
        if (weaponView.arrow)
        {
            eulerZ = weaponView.arrow.transform.rotation.eulerAngles.z;
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
			Fire(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            return;
        }

        // Maps the 0 to 360 angle to a signed one and flips it: 330 becomes -30 and then 30, while
        // 20 becomes -20.
        if (eulerZ >= 300)
            eulerZ -= 360;
        eulerZ = -eulerZ;

        // Init bullet.
        BulletView bulletView;
        GameObject bullet = null;
        // Reused bullets already carry a BulletView and the DestroyBullet subscription, so only
        // new ones are set up. The name "bullet" is what MonsterView's trigger looks for.
        if (cacheBullets.Count > 0)
        {
            bullet = cacheBullets.Dequeue() as GameObject;
            bulletView = bullet.GetComponent<BulletView>();
        }
        else
        {
            bullet = Object.Instantiate(currentBulletObj) as GameObject;
            bulletView = bullet.AddComponent<BulletView>();
            bulletView.outOfRangeDel += DestroyBullet;
            bullet.name = "bullet";
        }
        // From the muzzle at (0, 3.65, -7.28), the direction works out to (0, 1.35, 7.08),
        // whatever the aim angle.
        bullet.transform.position = new Vector3(0, 3.65f, -7.28f);
        bullet.transform.rotation = Quaternion.Euler(new Vector3(0, eulerZ, 0));

        // The direction runs from the muzzle towards (0, 5, -0.2).
        bulletView.moveDirection = new Vector3(0, 5f, -0.2f) - bullet.transform.position;
        bulletList.Add(bulletView.gameObject);
        bulletView.Play();
        
        fireDel();
    }

	public void Fire(Vector2 position)
	{
        if (bulletList == null)
        {
            bulletList = new List<GameObject>();
        }

		// The aim angle in degrees comes from the click's offset from screen centre. On an 800 by
		// 600 screen, x 600 gives 200/600 × 1.5 = 0.5, and atan(0.5) is about 26.57 degrees.
		// Screen.width/2 uses integer division, so odd widths round the centre down.
		float angle = Mathf.Atan((position.x-Screen.width/2)/(Screen.height)*1.5f)/3.1415926f*180;

        // Init bullet.
        BulletView bulletView;
        GameObject bullet = null;
        if (cacheBullets.Count > 0)
        {
            bullet = cacheBullets.Dequeue() as GameObject;
            bulletView = bullet.GetComponent<BulletView>();
        }
        else
        {
            bullet = Object.Instantiate(currentBulletObj) as GameObject;
            bulletView = bullet.AddComponent<BulletView>();
            bulletView.outOfRangeDel += DestroyBullet;
            bullet.name = "bullet";
        }
        // Shifts the spawn point sideways in line with the click, from -0.3 at the left edge to
        // 0.3 at the right. For example, x 600 of 800 gives 0.15.
        float offsetX = (position.x-Screen.width/2)/Screen.width*2f*0.3f;
		bullet.transform.position = new Vector3(offsetX, 3.26f, -7.12f);
        bullet.transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));

        bulletView.moveDirection = new Vector3(0, 5f, -0.2f) - bullet.transform.position;
        bulletList.Add(bulletView.gameObject);
        bulletView.Play();
        
        fireDel();
	}

    public void DestroyBullet(BulletView bullet, bool hit)
    {
        // Only misses call bulletOutDel; hits arrive with hit set to true from
        // OnBulletTriggerMonster.
        if (!hit)
        {
            bulletOutDel();
        }

        bulletList.Remove(bullet.gameObject);
        if (cacheBullets != null)
        {
            // The check passes while the queue holds up to 5 bullets, so at most 6 are cached.
            // Cached bullets are parked at z 1000 and frozen until Fire reuses them.
            if (cacheBullets.Count <= 5)
            {
                bullet.transform.position = new Vector3(0, 0, 1000f);
                cacheBullets.Enqueue(bullet.gameObject);
				bullet.Freeze();
            }
            else
            {
				bullet.Destroy();
            }
        }
        else
        {
			bullet.Destroy();
        }
    }

    #endregion

    #region Collider

    public void OnBulletTriggerMonster(GameObject bullet, GameObject trigger)
    {
        DestroyBullet(bullet.GetComponent<BulletView>(), true);
    }

    #endregion
}
