using UnityEngine;

/// <summary>
/// Flies its FlightSystem at the nearest object tagged with one of TargetTag and fires its enabled
/// WeaponController when that target is ahead and in range.
/// </summary>
public class AIController : MonoBehaviour {
	public string[] TargetTag = new string[] { "Player", "Friend" };
	[HideInInspector]
	public NpcSpawner spawner;
	public float AttackDistance = 2000;
	public float SearchInterval = 2;
	private GameObject target;
	private float searchedAt = -100;

	// Update is called once per frame
	void Update () {
		FlightSystem flight = GetComponent<FlightSystem>();
		if (!target || Time.time > searchedAt + SearchInterval) {
			target = nearestTarget();
			searchedAt = Time.time;
		}
		flight.FollowTarget = target;
		if (!target)
			return;
		Vector3 offset = target.transform.position - transform.position;
		flight.PositionTarget = target.transform.position;
		WeaponController weapon = GetComponent<WeaponController>();
		if (weapon && weapon.enabled && offset.magnitude < AttackDistance && Vector3.Dot(offset.normalized, transform.forward) > 0.9f) {
			weapon.GetCurrentWeapon().target = target;
			weapon.LaunchWeapon();
		}
	}

	GameObject nearestTarget () {
		GameObject nearest = null;
		float distance = float.MaxValue;
		foreach (string tag in TargetTag) {
			foreach (GameObject candidate in GameObject.FindGameObjectsWithTag(tag)) {
				float d = Vector3.Distance(candidate.transform.position, transform.position);
				if (d < distance) {
					distance = d;
					nearest = candidate;
				}
			}
		}
		return nearest;
	}

	void OnDestroy () {
		if (spawner) spawner.SendMessage("OnSpawnDestroy", gameObject);
	}
}
