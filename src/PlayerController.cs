using UnityEngine;

/// <summary>
/// The player's stick and cameras. The on-screen buttons that fire, switch weapons, throw flares
/// and counter are drawn by UiController.
/// </summary>
public class PlayerController : MonoBehaviour {
	[HideInInspector]
	public FlightSystem flight;
	public FlightView View;
	public bool alwaysCinematics = false;
	public bool canSwitchWeapons = true;
	public System.Action OnAxis;
	private string controls = "direct";
	private MissileCamController missileCam;

	void Awake () {
		flight = GetComponent<FlightSystem>();
	}

	// Use this for initialization
	void Start () {
		if (!View) View = FindObjectOfType<FlightView>();
		missileCam = FindObjectOfType<MissileCamController>();
	}

	// Update is called once per frame
	void Update () {
		Vector2 axis = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
		// the choice of the invert-Y panel
		if (PlayerPrefs.GetInt("InvertY", 0) == 1) axis.y = -axis.y;
		if ((axis.x != 0 || axis.y != 0) && OnAxis != null) OnAxis();
		flight.AxisControl(controls == "direct" ? axis : Vector2.zero);
		// dog fight: chase the current weapon's target
		if (flight.FollowTarget) {
			GameObject target = GetComponent<WeaponController>().GetCurrentWeapon().target;
			flight.FollowTarget = target;
			if (target) flight.PositionTarget = target.transform.position;
		}
	}

	public void setControls (string mode) {
		controls = mode;
	}

	public void switchCamera (string mode) {
		View.GetComponent<Camera>().enabled = mode != "missile";
		missileCam.GetComponent<Camera>().enabled = mode == "missile";
	}

	// sent by WeaponController: with alwaysCinematics the missile camera follows a seeking missile
	void OnLaunch (GameObject shot) {
		MoverMissile missile = shot.GetComponent<MoverMissile>();
		if (alwaysCinematics && missileCam && missile && missile.Seeker) {
			missileCam.setMissile(shot);
			switchCamera("missile");
		}
	}
}
