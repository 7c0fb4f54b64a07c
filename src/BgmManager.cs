using UnityEngine;

/// <summary>
/// Plays the named clip as the looping music, one track at a time.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BgmManager : MonoBehaviour {
	public AudioClip[] Clips;

	public static void Play (string name) {
		BgmManager manager = FindObjectOfType<BgmManager>();
		AudioSource source = manager.GetComponent<AudioSource>();
		foreach (AudioClip clip in manager.Clips) {
			if (clip.name == name) {
				source.clip = clip;
				source.loop = true;
				source.Play();
			}
		}
	}
}
