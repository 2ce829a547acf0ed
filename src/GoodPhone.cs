using UnityEngine;

public class GoodPhone : MonoBehaviour
{

    void Awake()
    {
        // Extra scenery is enabled and statically batched only on phones not flagged as little,
        // sparing weaker devices the draw cost.
        if (!Phone.IsLittlePhone)
        {
            Transform child = transform;
            for (int i = 0; i < child.childCount; i++)
            {
                child.GetChild(i).ActiveGO(true);
            }
            StaticBatchingUtility.Combine(gameObject);
        }
    }
}
