using UnityEngine;

public class ParentDependency : MonoBehaviour {
	private int totalChildren;
	// Use this for initialization
	void Start () {
		DamageManager[] children = GetComponentsInChildren<DamageManager>();
		// GetComponentsInChildren also contains this dependency parent
		totalChildren = children.Length -1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// SendMessage is used once per each child. When there are no children, destroy this too (boss killed)
	void OnChildDestroy() {
		// Each child must report once; Dead fires only when the count reaches exactly zero, which
		// never happens if there were no child DamageManagers.
		totalChildren--;
		if(totalChildren == 0) {
			DamageManager parentDM = GetComponent<DamageManager>();
			parentDM.Dead();
		}
	}
}
