using UnityEngine;


/// <summary>
/// Keeps the sky sphere in front of the main camera every frame and plays its child particle
/// systems only while the camera height is within minAltitude to maxAltitude, bounds included.
/// </summary>
public class FollowingEnvironment : MonoBehaviour {
	private GameObject innerEnvironment;
	private ParticleSystem[] particleSystems;
	// how close to the horizont can we look down
	public float elevation = 60f;
	// lower border for activating particle system
	public float minAltitude = 1400;
	// upper border for activationg particle system
	public float maxAltitude = 5000;
	// Use this for initialization
	void Start () {
		innerEnvironment = transform.FindChild("InnerEnvironment").gameObject; // inner sphere with textures
		particleSystems = GetComponentsInChildren<ParticleSystem>(); // particle systems
	}
	
	// Update is called once per frame
	void Update () {
		// make it look down towards horizon (scales down towards Up and Down direction)
		float distance = Mathf.Abs(Mathf.DeltaAngle (Camera.main.transform.rotation.x, 0));
		// The sphere is tilted by (0.5 - distance) * elevation * 2 degrees; with elevation 60 and
		// distance 0 that is 60 degrees, and with distance 0.5 it is 0.
		innerEnvironment.transform.rotation = Quaternion.Euler ((0.5f - distance) * (elevation * 2f), transform.rotation.eulerAngles.y, 0);
		// follow camera
		transform.position = Camera.main.transform.position + Camera.main.transform.forward * 10; // 10 is because that's where the actual camera is
		transform.rotation = Camera.main.transform.rotation;
		// particle system management
		if (Camera.main.transform.position.y >= minAltitude && Camera.main.transform.position.y <= maxAltitude) {
			// Only the first child system's state is checked, so all systems must start and stop
			// together, and at least one must exist.
			if(particleSystems[0].isStopped) {
				foreach (ParticleSystem p in particleSystems)
					p.Play ();
			}
		} else {
			if(particleSystems[0].isPlaying) {
				foreach (ParticleSystem p in particleSystems)
					p.Stop ();
			}
		}
	}

	void FixedUpdate() {
	}

}
