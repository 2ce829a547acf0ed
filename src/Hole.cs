/*
 * Reports a pass through the hole when a layer 8 collider enters.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            GameManager.Instance.PassHole();
        }
    }
}
