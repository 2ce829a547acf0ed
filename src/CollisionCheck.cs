/*
 * Sends this object's collisions on to the game or the parent Player. Roof_64 hits call the
 * parasol bounce, other hits outside layers 8 and 12 crash the player, and layer-0 triggers crash
 * too.
 */
using UnityEngine;

public class CollisionCheck : MonoBehaviour {

	private GameManager mGame;
	private Player mPlayer;
	// Use this for initialization
	void Start () {
		mGame = GameManager.Instance;
		mPlayer = GetComponentInParent<Player>();
	}

	// 和其他东西碰撞，死亡
	void OnCollisionEnter(Collision collision) {
		GameObject col = collision.gameObject;
		if (col.layer != 8) {
			if (col.name.Contains("Roof_64")) {
				if (mGame) {
					mGame.BounceOnTheParasol();
				}
			}
			// 非地面，玩家，机关，则说明撞到东西
			else if(col.layer != 12) {
				// Passes the first contact point, or Vector3.zero when the collision reports no
				// contacts.
				mPlayer.Crash(name, col.name, collision.contacts.Length > 0 ? collision.contacts[0].point : Vector3.zero);
			}

		}
	}

	// 和触发器碰撞，针对双飞流水
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == 0) {
			mPlayer.Crash(name);
		}
	}
}
