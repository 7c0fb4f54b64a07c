/*
 * On the player's death, opens the UiController's failed panel, then runs the base death handling.
 */
using UnityEngine;

public class PlayerDead : FlightOnDead {

	// Use this for initialization
	void Start () {
		
	}
	
	public override void OnDead(GameObject killer){
		UiController ui=(UiController)FindObjectOfType(typeof(UiController));
		ui.showFailedPanel();
		base.OnDead(killer);
	}
}
