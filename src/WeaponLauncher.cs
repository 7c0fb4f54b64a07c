using UnityEngine;

/// <summary>
/// Launches its projectile prefab from its own position at most once every FireRate seconds. With
/// no live target it takes the nearest object ahead that is tagged with one of TargetTag.
/// </summary>
public class WeaponLauncher : MonoBehaviour {
	public GameObject Missile;
	public float FireRate = 1;
	public float DistanceLock = 6000;
	[HideInInspector]
	public GameObject target;
	[HideInInspector]
	public string[] TargetTag = new string[] { "Enemy" };
	private float nextFireTime = 0;

	public GameObject Shoot (GameObject owner) {
		if (Time.time < nextFireTime)
			return null;
		nextFireTime = Time.time + FireRate;
		if (!target) target = findTarget();
		GameObject shot = Instantiate(Missile, transform.position, transform.rotation);
		WeaponBase projectile = shot.GetComponent<WeaponBase>();
		projectile.Owner = owner;
		projectile.Target = target;
		projectile.TargetTag = TargetTag;
		return shot;
	}

	GameObject findTarget () {
		GameObject nearest = null;
		float distance = DistanceLock;
		foreach (string tag in TargetTag) {
			foreach (GameObject candidate in GameObject.FindGameObjectsWithTag(tag)) {
				Vector3 offset = candidate.transform.position - transform.position;
				if (offset.magnitude < distance && Vector3.Dot(offset, transform.forward) > 0) {
					distance = offset.magnitude;
					nearest = candidate;
				}
			}
		}
		return nearest;
	}
}
