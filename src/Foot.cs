/*
 * Calls the parent Player's Land with the object's name and the collision whenever it hits
 * anything tagged LAND_OBJ.
 */
using UnityEngine;

public class Foot : MonoBehaviour {

	private Player mPlayer;

	// Use this for initialization
	void Start () {
		mPlayer = GetComponentInParent<Player>();
	}

	void OnCollisionEnter(Collision collision) {
		GameObject col = collision.gameObject;
		if (col.IsTagOf(Tag.LAND_OBJ)) {
			mPlayer.Land(col.name, collision);
		}
	}
}
