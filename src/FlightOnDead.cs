using UnityEngine;

public class FlightOnDead : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Death hook; overrides do their work, then call this.
	/// </summary>
	public virtual void OnDead(GameObject killer){
		
	}
}
