/*
 * Chainable setters for a Rigidbody's whole position or a single axis of it. A single-axis setter
 * rebuilds the Vector3 from the current position for the other two axes, and each setter returns
 * the body.
 */
using UnityEngine;

public static class RigidbodyExtension
{
    public static Rigidbody SetPos(this Rigidbody body, Vector3 pos)
    {
        body.position = pos;

        return body;
    }

    public static Rigidbody SetPosX(this Rigidbody body, float x)
    {
        body.position = new Vector3(x, body.position.y, body.position.z);

        return body;
    }

    public static Rigidbody SetPosY(this Rigidbody body, float y)
    {
        body.position = new Vector3(body.position.x, y, body.position.z);

        return body;
    }

    public static Rigidbody SetPosZ(this Rigidbody body, float z)
    {
        body.position = new Vector3(body.position.x, body.position.y, z);

        return body;
    }
}
