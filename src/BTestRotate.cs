/*
 * Passes the Euler angles (0, 90, 0) to this transform when ChangeForBTest is called.
 */
using DG.Tweening;
using UnityEngine;

public class BTestRotate : MonoBehaviour, IBTest {

	public void ChangeForBTest () {
		transform.SetEulerAngles(Vector3.up * 90);
	}
	
}
