/*
 * Steers this object along the waypoint list shared by WaypointCam, one waypoint at a time in
 * array order. It turns toward the current target and moves along its own forward axis each frame.
 * When the target is close enough, it advances to the next index, looping back to the first.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {
	private int currentWaypoint=0;
	public float rotateSpeed = 1f;
	public float moveSpeed = 10f;
	public float magnitudeMax = 10f;

	// Update is called once per frame
	void Update () {
        
		if(WaypointCam.waypoints.Length>0)
		{
			// The distance to the target is measured in this object's local space, so the
			// transform's scale affects it.
			Vector3 relativePos = this.transform.InverseTransformPoint( new Vector3(WaypointCam.waypoints[currentWaypoint].position.x,WaypointCam.waypoints[currentWaypoint].position.y,WaypointCam.waypoints[currentWaypoint].position.z) );
			Vector3 waypointPos = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x,WaypointCam.waypoints[currentWaypoint].position.y,WaypointCam.waypoints[currentWaypoint].position.z);
           Quaternion rotation = Quaternion.LookRotation(waypointPos-this.transform.position);

			// The object moves along its facing rather than straight at the target. With a small
			// rotateSpeed it can circle a waypoint instead of reaching it.
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * rotateSpeed);
			Vector3 forwardDir = this.transform.TransformDirection(Vector3.forward);
			this.transform.position += forwardDir * moveSpeed * Time.deltaTime;

			if (relativePos.magnitude < magnitudeMax) 
			{
				currentWaypoint++;
				// Example with 3 waypoints: reaching index 2 makes the index 3, which wraps to 0.
				if(currentWaypoint >= WaypointCam.waypoints.Length) 
				{
					currentWaypoint = 0; //start over
				}
			}
		}
        
	}
}
