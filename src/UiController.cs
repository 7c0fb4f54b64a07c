/*
 * Draws the mission HUD with Unity's immediate-mode GUI, rebuilt each frame in OnGUI from fields
 * that other scripts set: queued radio messages, a checkpoint count, a focused control, a thumb
 * hint and the invert-Y question. Update moves the message queue on and holds each message for its
 * own duration. Only the first outcome, success or failed, is kept, so the reward is credited
 * once. While an outcome panel is up, the prompts and controls are not drawn. Start needs a
 * GameManager in the scene, because the panels read it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mission screen: radio messages shown one after another, checkpoints, the boss bar, hints,
/// the invert-Y question, the player's on-screen buttons and the success and failed panels.
/// </summary>
public class UiController : MonoBehaviour {
	class Message {
		public string team, title, text;
		/// <summary>
		/// Seconds the message stays up; Update replaces it at the first frame whose time is at or
		/// past shownAt plus this.
		/// </summary>
		public float duration;
	}

	private Queue<Message> messages = new Queue<Message>();
	private Message current;
	private float shownAt;
	private bool lightMessages = false;
	private int checkpoints = 0;
	/// <summary>
	/// Starts far in the past so the checkpoint label test in OnGUI fails at start: at time 0, 0
	/// &lt; -100 + 3 is false.
	/// </summary>
	private float checkpointAt = -100;
	private float checkpointDuration = 3;
	private string focus = string.Empty;
	private string thumb = string.Empty;
	private bool askInvertY = false;
	private string panel = string.Empty;
	private GameManager game;
	private PlayerController player;

	// Use this for initialization
	void Start () {
		game = FindObjectOfType<GameManager>();
		ResetPlayer();
	}

	public void AddMessage (string team, string title, string text, float seconds) {
		messages.Enqueue(new Message { team = team, title = title, text = text, duration = seconds });
	}

	// a pause between messages
	public void AddMessageDelay (float seconds) {
		// A null title makes OnGUI draw nothing, yet Update still holds this entry for its
		// seconds.
		AddMessage(null, null, null, seconds);
	}

	public void ClearMessages () {
		messages.Clear();
		// With current null, Update shows a newly added message from the first frame after it is
		// queued.
		current = null;
	}

	public void lightText () {
		lightMessages = true;
	}

	public void AddCheckpoint () {
		checkpoints++;
		checkpointAt = Time.time;
	}

	public void focusAt (string control) {
		focus = control;
	}

	public void endFocus () {
		focus = string.Empty;
	}

	public void activateLeftThumb (string axis) {
		thumb = axis;
	}

	public void dectivateLeftThumb () {
		thumb = string.Empty;
	}

	public void showInvertYAxisPanel () {
		askInvertY = true;
	}

	public void ResetPlayer () {
		GameObject found = GameObject.FindGameObjectWithTag("Player");
		// Null when nothing is tagged Player, and OnGUI then draws no controls.
		player = found ? found.GetComponent<PlayerController>() : null;
	}

	// The first outcome is shown, once.
	public void showSuccessPanel () {
		if (panel != string.Empty)
			return;
		panel = "MISSION ACCOMPLISHED";
		game.MissionAccomplished();
		Economy.addCredits(game.Reward);
	}

	public void showFailedPanel () {
		if (panel != string.Empty)
			return;
		panel = "MISSION FAILED";
		game.MissionFailed();
	}

	// Update is called once per frame
	void Update () {
		// A message shown at 10 with duration 4 gives way at the first frame with time 14 or
		// later; with the queue empty, current stays null and each frame checks again.
		if (current == null || Time.time >= shownAt + current.duration) {
			current = messages.Count > 0 ? messages.Dequeue() : null;
			shownAt = Time.time;
		}
	}

	void OnGUI () {
		GUI.color = lightMessages ? Color.white : Color.black;
		if (current != null && current.title != null) {
			GUI.Label(new Rect(20, 20, 700, 60), current.team + " | " + current.title + ": " + current.text);
		}
		GUI.color = Color.white;
		if (Time.time < checkpointAt + checkpointDuration) {
			GUI.Label(new Rect(Screen.width / 2 - 100, 90, 200, 30), "CHECKPOINT " + checkpoints);
		}
		foreach (DamageManager boss in FindObjectsOfType<DamageManager>()) {
			// Rounded percentage of HP left: HP 333 of HPmax 1000 shows 33%.
			if (boss.Boss) GUI.Label(new Rect(Screen.width / 2 - 150, 60, 300, 20), boss.BossName + " " + Mathf.RoundToInt(100 * boss.HP / boss.HPmax) + "%");
		}
		if (panel != string.Empty) {
			GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 60, 300, 40), panel);
			GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2, 300, 30), "Score: " + game.Score + "  Kills: " + game.Killed);
			if (game.status == "accomplished") GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 + 40, 300, 30), "Reward: " + game.Reward + " credits");
			// Returning here hides the invert-Y question, the thumb hint and the controls once an
			// outcome panel is up.
			return;
		}
		if (askInvertY) {
			GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 60, 300, 40), "Invert the Y axis?");
			if (GUI.Button(new Rect(Screen.width / 2 - 110, Screen.height / 2, 100, 40), "YES")) invertY(1);
			if (GUI.Button(new Rect(Screen.width / 2 + 10, Screen.height / 2, 100, 40), "NO")) invertY(0);
		}
		if (thumb != string.Empty) {
			GUI.Label(new Rect(40, Screen.height - 200, 300, 30), "Move the left thumb along " + thumb);
		}
		if (player) drawControls();
	}

	void invertY (int choice) {
		// Stores 1 for yes and 0 for no; either answer closes the question.
		PlayerPrefs.SetInt("InvertY", choice);
		askInvertY = false;
	}

	void drawControls () {
		FlightSystem flight = player.flight;
		WeaponController weapon = player.GetComponent<WeaponController>();
		GUI.Label(new Rect(Screen.width - 220, Screen.height - 260, 200, 30), weapon.GetCurrentWeapon().name);
		if (control("fire", "FIRE", 0)) weapon.LaunchWeapon();
		if (player.canSwitchWeapons && control("switch", "SWITCH", 1)) weapon.SwitchWeapon();
		if (flight.usesFlares && control("flares", "FLARES", 2)) flight.throwFlare();
		if (flight.usesCounterManeuver && control("centerIcon", "COUNTER", 3)) flight.CounterManeuver();
		if (flight.usesDogFight && control("dogFight", "DOGFIGHT", 4)) flight.FollowTarget = !flight.FollowTarget;
	}

	// A button in the bottom right column; the focused one is pointed at.
	bool control (string name, string caption, int slot) {
		// Slot 0 sits lowest and each further slot is 80 pixels higher; a control whose flag is
		// off leaves its slot empty.
		Rect position = new Rect(Screen.width - 140, Screen.height - 100 - slot * 80, 120, 60);
		if (focus == name) GUI.Label(new Rect(position.x - 120, position.y, 110, 60), "Tap " + caption + " >");
		return GUI.Button(position, caption);
	}
}
