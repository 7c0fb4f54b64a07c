using UnityEngine;

/// <summary>
/// The main camera's follower: keeps behind the active object tagged Player.
/// </summary>
public class FlightView : MonoBehaviour {
	public Vector3 Offset = new Vector3(0, 8, -40);
	private GameObject follower;

	// Use this for initialization
	void Start () {
		ResetFollower();
	}

	public void ResetFollower () {
		follower = GameObject.FindGameObjectWithTag("Player");
	}

	// Update is called once per frame
	void Update () {
		if (!follower)
			return;
		transform.position = follower.transform.position + follower.transform.rotation * Offset;
		transform.rotation = follower.transform.rotation;
	}
}
