/*
 * Assigns mat to this object's renderer at Awake, unless Phone.IsLittlePhone.
 */
using UnityEngine;

public class ChangeMat : MonoBehaviour
{
	public Material mat;

	private void Awake()
	{
		if (!Phone.IsLittlePhone)
		{
			renderer.material = mat;
		}
	}
}
