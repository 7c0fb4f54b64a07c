using UnityEngine;

/// <summary>
/// A radar in the screen's top right corner, with the player at its centre: a dot for each enemy
/// and friend within Range, and their count.
/// </summary>
public class RadarSystem : MonoBehaviour {
	public float Range = 8000;
	public float Size = 160;
	public Texture2D EnemyDot;
	public Texture2D FriendDot;

	void OnGUI () {
		int enemies = drawDots("Enemy", EnemyDot);
		int friends = drawDots("Friend", FriendDot);
		GUI.Label(new Rect(Screen.width - Size, Size, Size, 20), "Radar: " + enemies + " enemies, " + friends + " friends");
	}

	int drawDots (string tag, Texture2D dot) {
		int count = 0;
		foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag)) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (g.transform.position - transform.position);
			if (new Vector2(p.x, p.z).magnitude > Range)
				continue;
			count++;
			if (dot) GUI.DrawTexture(new Rect(Screen.width - Size / 2 + p.x / Range * Size / 2, Size / 2 - p.z / Range * Size / 2, 4, 4), dot);
		}
		return count;
	}
}
