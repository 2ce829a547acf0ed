/*
 * Passes one fixed position to this object's rigidbody through SetPos when ChangeForBTest runs.
 */
using UnityEngine;

public class BTestTranslate : MonoBehaviour, IBTest {

	public void ChangeForBTest() {
		rigidbody.SetPos(new Vector3(6.12f, 1.48f, -0.27f));
	}

}
