using UnityEngine;

/// <summary>
/// Holds the flare prefab reference and has no per-frame behaviour.
/// </summary>
public class GameResources : MonoBehaviour {
	public GameObject Flare;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
