/*
 * Publishes its own and all child transforms as a static waypoint list that FlyCam follows. In the
 * editor it also draws the waypoints as spheres.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour{
	public static Transform[] waypoints;
	
	public Color WaypointsColor = new Color(1,0,0,1);
	public bool draw = true;

    void Awake()
    {
            // GetComponentsInChildren includes this object's own transform, so that transform is
            // the first waypoint.
            waypoints = gameObject.GetComponentsInChildren<Transform>();
    }

	void OnDrawGizmos() {
		if(draw){
			// The list is rebuilt on every gizmo draw, so in the editor it follows newly added or
			// removed children.
			waypoints = gameObject.GetComponentsInChildren<Transform>();

			foreach(Transform waypoint in waypoints)
			{
				Gizmos.color = WaypointsColor;
				Gizmos.DrawSphere(waypoint.position,1f);
				Gizmos.color = WaypointsColor;
				Gizmos.DrawWireSphere(waypoint.position,6f);
				
			}
		}
	}
}
