/*
 * Each GUI pass, the HUD draws NavEnemyTexture centred on the screen point of every object tagged
 * with one of EnemyTag that Camera.main sees in front of it and within the screen. NavMode.None or
 * Show false hides the marks.
 */
using UnityEngine;

public enum NavMode { Third, Cockpit, None }

/// <summary>
/// The player's head-up display: marks on the screen each enemy that the main camera sees.
/// </summary>
public class Indicator : MonoBehaviour {
	public bool Show = true;
	public NavMode Mode = NavMode.Third;
	public Texture2D Crosshair_in;
	public Texture2D NavEnemyTexture;
	public Vector2 CrosshairOffset;
	public string[] EnemyTag = new string[] { "Enemy" };
	[HideInInspector]
	public FlightSystem flight;

	void Awake () {
		flight = GetComponent<FlightSystem>();
	}

	void OnGUI () {
		if (Show && Mode != NavMode.None) DrawNavEnemy();
	}

	public void DrawNavEnemy () {
		Camera view = Camera.main;
		if (!view || !NavEnemyTexture)
			return;
		foreach (string tag in EnemyTag) {
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag(tag)) {
				Vector3 p = view.WorldToScreenPoint(enemy.transform.position);
				// A point with z > 0 lies in front of the camera, and the x and y tests keep it
				// inside the screen.
				if (p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) {
					// GUI y runs downward, so with a height of 600 and p.y of 100 the mark is
					// centred at GUI y 500.
					GUI.DrawTexture(new Rect(p.x - NavEnemyTexture.width / 2, Screen.height - p.y - NavEnemyTexture.height / 2, NavEnemyTexture.width, NavEnemyTexture.height), NavEnemyTexture);
				}
			}
		}
	}
}
