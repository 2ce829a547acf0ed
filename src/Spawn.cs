/*
 * Spawns the player ninja as a child of this transform and hands its pelvis to playerFollow. It
 * also classifies world positions against three LandRange zones held in ranges.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
	public Player player;

	public Transform followPoint;

	public Transform pointer;

	public PlayerFollow playerFollow;

	public LandRange[] ranges;

	private void OnDisable()
	{
		if (player)
		{
			Tools.Destroy(player.gameObject);
			player = null;
		}
	}

	public void Init()
	{
		// An existing player is kept and only re-linked to the follower; otherwise a new one is
		// spawned.
		if (player)
		{
			playerFollow.SetPlayer(player.pelvis_rb.transform);
		}
		else
		{
			RecreatePlayer();
		}
	}

	public void RecreatePlayer()
	{
		if (player)
		{
			Tools.Destroy(player.gameObject);
		}
		// The prefab is chosen from PrefsManager's current ninja when that manager exists,
		// otherwise from GameManager's ninja.
		if (PrefsManager.Instance)
		{
			player = ResCenter.InstantiateRes(ResPath.CHARACTER + Name.NINJA + PrefsManager.Instance.curNinja.id.ToD2()).GetComponent<Player>();
		}
		else
		{
			player = ResCenter.InstantiateRes(ResPath.CHARACTER + Name.NINJA + GameManager.Instance.ninja.ToD2()).GetComponent<Player>();
		}
		player.transform.SetParentAndReset(transform);
		playerFollow.SetPlayer(player.pelvis_rb.transform);
	}

	public float GetMultiplier(Vector3 pos)
	{
		// Zones are tested in order and the first match wins, so overlapping inner zones take the
		// higher multiplier.
		if (ranges[0].IsInRange(pos))
		{
			return 2f;
		}
		if (ranges[1].IsInRange(pos))
		{
			return 1.5f;
		}
		if (ranges[2].IsInRange(pos))
		{
			return 1.2f;
		}
		return 1f;
	}

	public bool InFront(Vector3 pos)
	{
		// This is true when the position is outside ranges[2] and its local z lies past that
		// zone's local z; IsBehind is the mirror case.
		return !ranges[2].IsInRange(pos) && transform.InverseTransformPoint(pos).z > ranges[2].transform.localPosition.z;
	}

	public bool IsBehind(Vector3 pos)
	{
		return !ranges[2].IsInRange(pos) && transform.InverseTransformPoint(pos).z < ranges[2].transform.localPosition.z;
	}

	public bool InShadow(int id, Vector3 pos)
	{
		// Id 0 always counts as inside. Id 1 needs local z above -5. Ids 3 and 5 need the position
		// inside ranges[2] or beyond it. Any other id returns false.
		switch (id)
		{
			case 0:
				return true;
			case 1:
				return transform.InverseTransformPoint(pos).z > -5f;
			case 3:
				return ranges[2].IsInRange(pos) || transform.InverseTransformPoint(pos).z > ranges[2].transform.localPosition.z;
			case 5:
				return ranges[2].IsInRange(pos) || transform.InverseTransformPoint(pos).z > ranges[2].transform.localPosition.z;
			default:
				return false;
		}
	}
}
