/*
 * Runs a chase camera for a launched missile. setMissile starts tracking, and FixedUpdate follows
 * the missile from a drifting, shaking offset. When the missile is gone, the camera either returns
 * to the aircraft camera at once (on timeout or miss) or lingers one second on the impact point
 * with a shake before switching back. The missile reference, hasMissile and epicenter together
 * decide which phase runs.
 */
using UnityEngine;

public class MissileCamController : MonoBehaviour {
	GameObject missile;
	MoverMissile missileMover;
	bool hasMissile;
	/// <summary>
	/// Having a value means the camera is in the impact phase.
	/// </summary>
	Vector3? epicenter;
	Vector3 epicenterOffset;
	bool missed;
	float launchTime;
	float impactTime;
	Vector3 lastPosition;
	Quaternion lastRotation;
	// missile cam from side, top, front. Randomly change every few seconds
	float seekerOffsetTime;
	Vector3 seekerOffset;
	Vector3 smoothSeekerOffset;
	float seekerOffsetChangeInterval = 0.25f;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Clears the miss flag and impact point. hasMissile is set only by the first FixedUpdate that
	/// sees the missile.
	/// </summary>
	public void setMissile(GameObject _missile) {
		missile = _missile;
		missileMover = missile.GetComponent<MoverMissile>();
		launchTime = Time.time;
		missed = false;
		epicenter = null;
		seekerOffsetTime = Time.time;
		randomizeSeekerOffset();
	}

	// Update is called once per frame
	void FixedUpdate () {
		if (!hasMissile && missile != null) {
		}

		// we have a missile
		if (missile != null) {
			// periodically update seeker offset
			if (Time.time > seekerOffsetTime + seekerOffsetChangeInterval) {
				seekerOffsetTime = Time.time;
				randomizeSeekerOffset();
			}
			// Eases toward the target at rate 2 per second, so each 0.25 s target is only partly
			// reached before it changes.
			smoothSeekerOffset = Vector3.Lerp(smoothSeekerOffset, seekerOffset, Time.fixedDeltaTime * 2f);
			// add a bit of shaky
			smoothSeekerOffset += transform.right * (Mathf.PerlinNoise(Time.time * 0.6f, 0) - 0.5f) * 2 + transform.up * (Mathf.PerlinNoise(0, Time.time * 0.6f) - 0.5f) * 2;
			transform.LookAt(missile.transform);
			// The base offset is 2 up and 2 back in world space, while the smoothed offset is
			// rotated by the camera's own orientation.
			transform.position = Vector3.Lerp(transform.position, missile.transform.position + new Vector3(0f, 2f, -2f) + transform.rotation * smoothSeekerOffset, Time.fixedDeltaTime * 10f);
			// store missile infos
			lastPosition = missile.transform.position;
			lastRotation = missile.transform.rotation;
			hasMissile = true;

			// deactivate if missile has travelled 5 seconds
			if (Time.time - launchTime > 5) {
				missile = null;
				missed = true;
			}
			if (missileMover.missed) { 
				missile = null;
				missed = true;
			}
		}

		// exponential decrease of noise
		if (epicenter != null) {
			// At 0.5 s after impact this is 0.5^(1/7) ≈ 0.91, reaching 1 at one second.
			float explosionProgress = Mathf.Min( Mathf.Pow(Time.time - impactTime, 1 / 7f), 1); // explosion enlarges until explosion ends and then decreases
			Vector3 noise = transform.right * (Mathf.PerlinNoise(Time.time * 7, 0) - 0.5f) * (0.5f * explosionProgress) + transform.up * (Mathf.PerlinNoise(0, Time.time * 7) - 0.5f) * (0.5f * explosionProgress);
			transform.position = Vector3.Lerp (transform.position, (Vector3) epicenter + epicenterOffset, Time.deltaTime * 3f);
			transform.LookAt ((Vector3) epicenter + noise);
			if (Time.time - impactTime > 1) {
				PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
				player.switchCamera("aircraft");
				epicenter = null;
		    }
		}

		// smooth transition from missile cam to normal camera
		if (missile == null && hasMissile) {
			// The missile becomes null either through the timeout or miss above, or by Unity's
			// null check once the object is destroyed. Only the latter starts the impact phase.
			if (missed) {
				PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
				player.switchCamera("aircraft");
				epicenter = null;
				hasMissile = false;
			} else {
				// The impact point is 10 units ahead of the missile's last pose. The camera heads
				// to a point 10 further ahead plus a random 130-unit offset with its height
				// halved.
				epicenter = lastPosition + lastRotation * Vector3.forward * 10f;
				epicenterOffset = lastRotation * Vector3.forward * 10f + UnityEngine.Random.onUnitSphere * 130;
				epicenterOffset.y = epicenterOffset.y / 2f;
				hasMissile = false;
				impactTime = Time.time;
			}
		}

		if (missile == null) {

		}
	}

	private void randomizeSeekerOffset() {
		seekerOffset = UnityEngine.Random.onUnitSphere * 10f;
	}
}
