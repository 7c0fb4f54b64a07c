using UnityEngine;

public class Wheel : MonoBehaviour {
	public Vector3 Axis=Vector3.one;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		// Axis is in degrees per second; scaling by the fixed step keeps the spin rate independent
		// of the physics tick.
		transform.Rotate(Axis*Time.fixedDeltaTime);
	}
}
