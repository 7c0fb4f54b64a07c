using UnityEngine;

/// <summary>
/// Flies forward and, while Seeker, turns toward a live Target. Without one, decoyed or lost, it
/// has missed.
/// </summary>
public class MoverMissile : WeaponBase {
	public float Speed = 300;
	public float TurnSpeed = 120; // degrees per second
	public float Lifetime = 10;
	public bool Seeker = true;
	[HideInInspector]
	public bool missed = false;

	// Use this for initialization
	void Start () {
		Destroy(gameObject, Lifetime);
	}

	void FixedUpdate () {
		if (Seeker && Target) {
			Quaternion aim = Quaternion.LookRotation(Target.transform.position - transform.position);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, aim, TurnSpeed * Time.fixedDeltaTime);
		} else {
			missed = true;
		}
		transform.position += transform.forward * Speed * Time.fixedDeltaTime;
	}
}
