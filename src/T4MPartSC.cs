/*
 * Empty component; adding it to a GameObject is all it does.
 */
using UnityEngine;

public class T4MPartSC : MonoBehaviour
{
}
