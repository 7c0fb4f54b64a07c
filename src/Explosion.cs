/*
 * When spawned, plays one random clip from Sounds at its position and pushes each rigidbody within
 * Radius away from the centre.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	public int Force=0;
	public int Radius=0;
	public AudioClip[] Sounds;
	// Use this for initialization
	void Start () {
		Vector3 center=transform.position;
		Collider [] colliders=Physics.OverlapSphere(center,Radius);
		// Skips the sound when the array is empty.
		if (Sounds.Length>0){
			AudioSource.PlayClipAtPoint(Sounds[Random.Range(0,Sounds.Length)],transform.position);
		}
		foreach (Collider C in colliders){
			if (C.GetComponent<Rigidbody>()){
				C.GetComponent<Rigidbody>().AddExplosionForce(Force,center,Radius,3.0f);
			}
		}
	}
}
