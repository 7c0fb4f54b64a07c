using UnityEngine;

/// <summary>
/// The velocity is either set each physics step or, for rigidbody projectiles, the bomb is turned
/// to face its velocity.
/// </summary>
public class MoverBomb : WeaponBase {
	public int Lifetime;
	public float Speed = 80f;  // bomb is dropped with plane's speed, so needs energy to fall at all
	public float SpeedMax = 80f; // since it's steered on every frame (checkSpeed function), every time it falls for a bit
	// no new speed but vertical acceleration and increasing forward speed in each frame. Slows down at first due to wind resistance
	public float SpeedMult = 1f; 
	private float distanceToGround = 100;
	
	// Use this for initialization
	void Start () {
		Destroy(gameObject, Lifetime);
		checkSpeed();
		RaycastHit hit;
		if (Physics.Raycast (this.transform.position, GetComponent<Rigidbody>().velocity, out hit)) {
			// This stores the world height of the hit point along the initial velocity, not a
			// distance; if the ray misses it stays at 100.
			distanceToGround = hit.point.y;
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		checkSpeed();
		// Once the bomb is at or below that height, Active is called on every step.
		float canyonCorrection = this.transform.position.y - distanceToGround; // the bomb is OK when it drops into a canyon.
		if(canyonCorrection <= 0)
			GetComponent<Damage>().Active();
	}
	
	// accelarate a bit each frame, also forward direction
	private void checkSpeed() {
		if (!GetComponent<Rigidbody>())
			return;
		if (!RigidbodyProjectile) {
			GetComponent<Rigidbody>().velocity = new Vector3(0f, -Speed, 0f) + transform.forward * Speed/2; 
		}			
		else if (GetComponent<Rigidbody>().velocity.normalized != Vector3.zero) { // to avoid NaN
			transform.forward = GetComponent<Rigidbody>().velocity.normalized; // bomb has velocity
		}
		if(Speed < SpeedMax) {
			// Speed grows by SpeedMult per second until SpeedMax; with the defaults of 80 and 80
			// it never grows.
			Speed += SpeedMult * Time.fixedDeltaTime;			
		}
	}

}
