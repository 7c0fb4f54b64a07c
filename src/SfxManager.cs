/*
 * Finds the scene's SfxManager and plays once, at its position, every clip whose name matches.
 */
using UnityEngine;

/// <summary>
/// Plays the named sound once.
/// </summary>
public class SfxManager : MonoBehaviour {
	public AudioClip[] Clips;

	public static void Play (string name) {
		SfxManager manager = FindObjectOfType<SfxManager>();
		foreach (AudioClip clip in manager.Clips) {
			if (clip.name == name) AudioSource.PlayClipAtPoint(clip, manager.transform.position);
		}
	}
}
