/*
 * Snaps onto the player set by SetPlayer, then eases toward it each frame at a rate of 3 ×
 * deltaTime.
 */
using UnityEngine;

public class PlayerFollow : BaseMonoBehaviour
{
    private Transform mPlayer;

    private void Update()
    {
        if (mPlayer)
        {
            mTrans.position = Vector3.Lerp(mTrans.position, mPlayer.position, Time.deltaTime * 3f);
        }
    }

    public void SetPlayer(Transform player)
    {
        mPlayer = player;
        transform.SetPos(mPlayer.position);
    }
}
