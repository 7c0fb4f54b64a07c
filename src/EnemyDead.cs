/*
 * Adds ScoreAdd points and one kill through the scene's GameManager when a player-owned object
 * kills this flight, then runs the base death handling.
 */
using UnityEngine;

public class EnemyDead : FlightOnDead {
	public int ScoreAdd=25;
	// Use this for initialization
	void Start () {
		
	}
	
	public override void OnDead (GameObject killer){
		if (killer&&killer.gameObject.GetComponent<PlayerManager>()){
			GameManager main=(GameManager)FindObjectOfType(typeof(GameManager));
			main.AddScore(ScoreAdd);
		}
		base.OnDead (killer);
	}
}
