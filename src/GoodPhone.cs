/*
 * On devices that are not little phones, activates every child and static-batches them in Awake.
 */
using UnityEngine;

public class GoodPhone : MonoBehaviour
{

    void Awake()
    {
        if (!Phone.IsLittlePhone)
        {
            Transform trans = transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                trans.GetChild(i).ActiveGO(true);
            }
            StaticBatchingUtility.Combine(gameObject);
        }
    }
}
