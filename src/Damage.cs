using UnityEngine;

/// <summary>
/// The explosive part of a projectile: it goes off on reaching a collider tagged with one of its
/// TargetTag, or when Active is called, hurting what it hit and what lies within Radius.
/// </summary>
public class Damage : MonoBehaviour {
	public GameObject Effect;
	public float Amount = 20;
	public float Radius = 0;
	private bool exploded = false;

	void FixedUpdate () {
		foreach (Collider c in Physics.OverlapSphere(transform.position, 0)) {
			if (isTarget(c.gameObject)) {
				Active(c.gameObject);
				return;
			}
		}
	}

	bool isTarget (GameObject other) {
		WeaponBase weapon = GetComponent<WeaponBase>();
		return other != weapon.Owner && System.Array.IndexOf(weapon.TargetTag, other.tag) >= 0;
	}

	public void Active () {
		Active(null);
	}

	void Active (GameObject hit) {
		if (exploded)
			return;
		exploded = true;
		if (Effect) Instantiate(Effect, transform.position, transform.rotation);
		if (hit) hurt(hit);
		if (Radius > 0) {
			foreach (Collider c in Physics.OverlapSphere(transform.position, Radius)) {
				if (c.gameObject != hit && isTarget(c.gameObject)) hurt(c.gameObject);
			}
		}
		Destroy(gameObject);
	}

	void hurt (GameObject target) {
		DamageManager damage = target.GetComponent<DamageManager>();
		if (damage) damage.ApplyDamage(Amount, GetComponent<WeaponBase>().Owner);
	}
}
