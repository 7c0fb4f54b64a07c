using UnityEngine;

/// <summary>
/// Moves its object node to node along waypoints, at the speed of the FlightSystem on or under it,
/// else at its own Speed.
/// </summary>
public class Waypoint101Follower : MonoBehaviour {
	public Waypoint101 waypoints;
	public float Speed = 100;
	public System.Action<Waypoint101Follower, int, Waypoint101Node> OnMove;
	public System.Action<Waypoint101Follower, int, Waypoint101Node> OnPoint;
	public System.Action<Waypoint101Follower> OnComplete;
	public System.Action<Waypoint101Follower, Waypoint101> OnSwitch;
	private int index = 0;

	public void switchWaypoints (Waypoint101 path) {
		waypoints = path;
		index = 0;
		if (OnSwitch != null) OnSwitch(this, path);
	}

	// Update is called once per frame
	void Update () {
		if (!waypoints)
			return;
		Waypoint101Node[] nodes = waypoints.Nodes();
		if (index >= nodes.Length)
			return;
		Waypoint101Node node = nodes[index];
		if (OnMove != null) OnMove(this, index, node);
		FlightSystem flight = GetComponentInChildren<FlightSystem>();
		float step = (flight ? flight.Speed * flight.throttleScale : Speed) * Time.deltaTime;
		Vector3 offset = node.transform.position - transform.position;
		transform.LookAt(waypoints.rotationTarget ? waypoints.rotationTarget.transform.position : node.transform.position);
		if (offset.magnitude > step) {
			transform.position += offset.normalized * step;
			return;
		}
		transform.position = node.transform.position;
		if (OnPoint != null) OnPoint(this, index, node);
		index++;
		if (index < nodes.Length)
			return;
		Waypoint101 finished = waypoints;
		if (OnComplete != null) OnComplete(this);
		if (finished.next && waypoints == finished) switchWaypoints(finished.next);
	}
}
