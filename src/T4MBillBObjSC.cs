/*
 * Holds a Renderer and a Transform, hidden from the Inspector, for other code to assign and read.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour
{
	[HideInInspector]public Renderer Render;
	[HideInInspector]public Transform Transf;
}
