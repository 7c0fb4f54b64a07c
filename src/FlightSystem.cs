using UnityEngine;

/// <summary>
/// Flies its object forward at Speed scaled by throttleScale, steered by the stick axes it is given
/// or, with FollowTarget, toward PositionTarget.
/// </summary>
public class FlightSystem : MonoBehaviour {
	public float Speed = 250;
	public float throttleScale = 1;
	public float RotationSpeed = 60; // degrees per second
	public bool FollowTarget = false;
	[HideInInspector]
	public Vector3 PositionTarget;
	// levels the aircraft while the stick is idle
	public bool AutoPilot = true;
	public bool usesFlares = true;
	public bool usesDogFight = true;
	public bool usesCounterManeuver = true;
	public float CounterManeuverTime = 2;
	public System.Action OnCounterManeuver;
	public System.Action OnCounterManeuverEnd;
	private Vector2 axis;
	private bool controlsEnabled = true;
	private bool stagnant = false;
	private bool stable = false;
	private bool maneuvering = false;
	private float maneuverStartedAt;

	public void AxisControl (Vector2 input) {
		axis = input;
	}

	public void disableControls () {
		controlsEnabled = false;
	}

	// Taking the controls ends a stagnation: an aircraft under control flies.
	public void enableControls () {
		controlsEnabled = true;
		stagnant = false;
	}

	// held still, as while a Waypoint101Follower moves the aircraft
	public void stagnantize () {
		stagnant = true;
	}

	public void destagnantize () {
		stagnant = false;
	}

	public void stablize () {
		stable = true;
	}

	public void destablize () {
		stable = false;
	}

	public void enableColliders () {
		foreach (Collider c in GetComponentsInChildren<Collider>(true)) {
			c.enabled = true;
		}
	}

	public void throwFlare () {
		if (!usesFlares)
			return;
		GameResources resources = FindObjectOfType<GameResources>();
		Instantiate(resources.Flare, transform.position, transform.rotation);
	}

	public void CounterManeuver () {
		if (!usesCounterManeuver || maneuvering)
			return;
		maneuvering = true;
		maneuverStartedAt = Time.time;
		if (OnCounterManeuver != null) OnCounterManeuver();
	}

	void FixedUpdate () {
		Rigidbody body = GetComponent<Rigidbody>();
		if (stagnant) {
			body.velocity = Vector3.zero;
			return;
		}
		float step = RotationSpeed * Time.fixedDeltaTime;
		Quaternion level = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
		if (maneuvering) {
			// a full barrel roll
			transform.Rotate(0, 0, 360f / CounterManeuverTime * Time.fixedDeltaTime);
			if (Time.time >= maneuverStartedAt + CounterManeuverTime) {
				maneuvering = false;
				if (OnCounterManeuverEnd != null) OnCounterManeuverEnd();
			}
		} else if (FollowTarget) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(PositionTarget - transform.position), step);
		} else if (controlsEnabled && (axis.x != 0 || axis.y != 0)) {
			// the stick pitches and rolls; a bank turns the aircraft
			transform.Rotate(-axis.y * step, 0, -axis.x * step);
			float bank = Mathf.DeltaAngle(0, transform.rotation.eulerAngles.z);
			transform.rotation = Quaternion.AngleAxis(-bank / 90f * step, Vector3.up) * transform.rotation;
		} else if (AutoPilot) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, level, step / 2);
		}
		if (stable) transform.rotation = level;
		body.velocity = transform.forward * Speed * throttleScale;
	}
}
