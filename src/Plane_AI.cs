using UnityEngine;

/// <summary>
/// Adding this component also adds an AIController if one is missing.
/// </summary>
[RequireComponent(typeof(AIController))]
public class Plane_AI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

}
