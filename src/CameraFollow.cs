/*
 * Places the camera on a follow point every frame and aims it at a spot between the player and a
 * pointer transform. One of the Init overloads must run first; until it sets the player, Update
 * does nothing.
 */
using UnityEngine;

public class CameraFollow : BaseMonoBehaviour {

	// 跟踪点
	private Transform mFollowPoint;
	// 指向点
	private Transform mPointer;
	// 玩家位置
	private Transform mPlayer;


	private Vector3 mStartPos;

	// Update is called once per frame
	void Update () {

		if (mPlayer) {
			// With t = 1, Lerp returns the follow point's own position, so the camera sits exactly
			// on it each frame.
			mTrans.position = Vector3.Lerp(mStartPos, mFollowPoint.position, 1f);
			mTrans.LookAt(Vector3.Lerp(mPlayer.position, mPointer.position, 0.3f));
		}
	}

	public void Init(Spawn spawn) {
		mPlayer = spawn.player.pelvis_rb.transform;
		mFollowPoint = spawn.followPoint;
		mPointer = spawn.pointer;
		mStartPos = mFollowPoint.position;
		transform.SetPos(mFollowPoint.position);
	}

	public void Init(Transform player, Transform followPoint, Transform pointer) {
		mPlayer = player;
		mFollowPoint = followPoint;
		mPointer = pointer;
		mStartPos = mFollowPoint.position;
		transform.SetPos(mStartPos);
	}
}
