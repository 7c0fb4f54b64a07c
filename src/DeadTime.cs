using UnityEngine;

public class DeadTime : MonoBehaviour {
	public float LifeTime=3.0f;

	// Use this for initialization
	void Start () {
		// Lives LifeTime seconds from its first frame, then is removed.
		Destroy(gameObject,LifeTime);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
