/*
 * When an object on layer 8 collides, tells the current player to bounce toward target over time.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour
{
    public Transform target;
    public float time = 2.4f;

    private void OnCollisionEnter(Collision collision)
    {
        GameObject hitGO = collision.gameObject;
        if (hitGO.layer == 8)
        {
            GameManager.Instance.curPlayer.BounceToTarget(transform, target, hitGO, time);
        }
    }
}
