using UnityEngine;

/// <summary>
/// A node of a Waypoint101 path; its name tells the path's followers what happens there.
/// </summary>
public class Waypoint101Node : MonoBehaviour {
}
