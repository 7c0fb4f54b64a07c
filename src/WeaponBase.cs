using UnityEngine;

/// <summary>
/// What every projectile carries from its launcher: who shot it, at what, and which tags it hits.
/// </summary>
public class WeaponBase : MonoBehaviour {
	[HideInInspector]
	public GameObject Owner;
	[HideInInspector]
	public GameObject Target;
	[HideInInspector]
	public string[] TargetTag = new string[] { "Enemy" };
	// a rigidbody projectile flies as its body moves; otherwise its mover sets its velocity
	public bool RigidbodyProjectile = false;
}
