/*
 * Requires death, control, indicator and radar components on the player, and caches the Indicator
 * and PlayerController in Awake, before any Start runs.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerDead))]
[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(Indicator))]
[RequireComponent(typeof(RadarSystem))]
public class PlayerManager : MonoBehaviour {
	[HideInInspector]
	public PlayerController PlayerControl;
	[HideInInspector]
	public Indicator Indicate;
	 void Awake () {
		Indicate=GetComponent<Indicator>();
		PlayerControl=GetComponent<PlayerController>();
	}
	// Use this for initialization
	void Start () {
	}
	
	void Update () {
	  
	}
}
