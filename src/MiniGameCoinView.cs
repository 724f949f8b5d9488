/*
 * A falling mini game coin worth coins. It reports itself through gotCoinDel when it touches an
 * object named monster, or through lostCoinDel once it falls below local y -6, destroying itself
 * either way. Both delegates must be set before either event.
 */
using UnityEngine;

public class MiniGameCoinView : MonoBehaviour {
    public delegate void GotCoinDelegate(int coins);
    public delegate void LostCoinDelegate(int coins);

    public int coins;
    public GotCoinDelegate gotCoinDel;
    public LostCoinDelegate lostCoinDel;

    //speed factor
    float coinSpeed = 1f;

    void Start() {
        // Runs at Start, after the spawner has assigned coins: 10, 20 and 50 coin pieces fall 1.2,
        // 1.5 and 2 times faster than the base speed.
        switch (coins) {
            case 10: {
                coinSpeed = 1.2f;
                break;
            }
            case 20: {
                coinSpeed = 1.5f;
                break;
            }
            case 50: {
                coinSpeed = 2f;
                break;
            }
            default: {
                coinSpeed = 1f;
                break;
            }
        }
    }

    void Update() {
        transform.Translate(Vector3.down * Time.deltaTime * Config.MINI_GAME_COIN_SPEED * coinSpeed);

        if (transform.localPosition.y < -6f) {
            lostCoinDel(coins);
            GameObject.Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other) {
        switch (other.gameObject.name) {
            case "monster": {
                gotCoinDel(coins);
                GameObject.Destroy(gameObject);
                break;
            }
            default: {
                break;
            }
        }
    }
}
