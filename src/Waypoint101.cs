using UnityEngine;

/// <summary>
/// A path: its child Waypoint101Nodes in order. A follower looks at rotationTarget, when there is
/// one, and goes on to the next path at the end.
/// </summary>
public class Waypoint101 : MonoBehaviour {
	public GameObject rotationTarget;
	public Waypoint101 next;

	public Waypoint101Node[] Nodes () {
		return GetComponentsInChildren<Waypoint101Node>();
	}
}
