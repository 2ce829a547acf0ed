/*
 * Tests whether a position falls within a circle of the given diameter on the object's local
 * horizontal plane.
 */
using UnityEngine;

public class LandRange : MonoBehaviour
{
    public float diameter = 1f;

    void Start()
    {
        renderer.material.SetFloat("_Diameter", diameter);
    }

    public bool IsInRange(Vector3 pos)
    {
        // Points more than 4 local units above or below are rejected; otherwise the height is
        // dropped and the distance compared to the radius squared (diameter 2 gives 1).
        Vector3 v3 = transform.InverseTransformPoint(pos);

        if (v3.y.Abs() > 4f)
        {
            return false;
        }

        v3.y = 0;
        pos = transform.TransformPoint(v3) - transform.position;
        return pos.sqrMagnitude <= diameter * diameter * 0.25f;
    }
}
