using UnityEngine;

/// <summary>
/// Hit points of an object. Hits lower HP and raise OnHit; at 0 HP Dead removes the object once.
/// </summary>
public class DamageManager : MonoBehaviour {
	public GameObject Effect;
	public float HP = 100;
	public float HPmax = 100;
	public bool Regenerate = false;
	public float RegenerateRate = 2; // HP per second
	public bool Boss = false;
	public string BossName = string.Empty;
	public System.Action OnHit;
	public System.Action OnDestroy;
	private GameObject killer;
	private bool dead = false;

	// Update is called once per frame
	void Update () {
		if (Regenerate && HP < HPmax) {
			HP = Mathf.Min(HP + RegenerateRate * Time.deltaTime, HPmax);
		}
	}

	public void ApplyDamage (float damage, GameObject attacker) {
		if (dead)
			return;
		HP -= damage;
		killer = attacker;
		if (OnHit != null) OnHit();
		if (HP <= 0) Dead();
	}

	public void Dead () {
		if (dead)
			return;
		dead = true;
		if (OnDestroy != null) OnDestroy();
		FlightOnDead onDead = GetComponent<FlightOnDead>();
		if (onDead) onDead.OnDead(killer);
		// a ParentDependency above counts its children down
		if (transform.parent) transform.parent.SendMessageUpwards("OnChildDestroy");
		if (Effect) Instantiate(Effect, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
