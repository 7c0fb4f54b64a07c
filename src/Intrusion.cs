/*
 * Scripts an in-mission tutorial as a stage machine keyed by strings. Init runs once from the
 * first Update. It disarms the player and two enemy fighters, puts each on a waypoint path and
 * shows an intro through a zoom camera. It also registers callbacks on followers, weapons, damage
 * and flight, and each callback acts only in its own stage. The stages go waitingForFire,
 * waitingForFirstEnemyDestruction, counterManeuvering, waitingForSecondFire,
 * waitingForSecondEnemyDestruction, tutorialStart, waitingForHorizontalMove,
 * waitingForVerticalMove, then missionStart. setCinematicsStage stamps the time of each change,
 * the delayed steps in Update and the axis callback use that stamp, and the last step enables the
 * enemy and friendly spawners.
 */
using UnityEngine;



public class Intrusion : MonoBehaviour
{
	private GameObject fighter = null;
	private GameManager manager;
	UiController ui;
	PlayerController player;
	GameObject container;
    Waypoint101Follower playerFollower;

	float startedAt = 0;
	float delay = 1f;
	bool started = false;

	GameObject firstFighter;
	FlightSystem firstFlight;
	Waypoint101Follower firstEnemyFollower;

	GameObject secondFighter;
	FlightSystem secondFlight;
	Waypoint101Follower secondEnemyFollower;

	/// <summary>
	/// Time.time of the last stage change; the 5, 9 and 12 second waits are measured from it.
	/// </summary>
	float stageTriggeredAt = 0;

	/// <summary>
	/// Current tutorial stage; every callback compares it by exact string, so a stage name that no
	/// check uses triggers nothing.
	/// </summary>
	string cinematicsStage = "initial";

	Camera zoomCamera;
	Waypoint101Follower zoomCameraFollower;

	private GameObject spawnerEnemy;
	private GameObject spawnerFriend;

	bool finalWords = false;

	void Start()
	{
		BgmManager.Play("Intrusion");
	}

	/// <summary>
	/// Must run before any of its callbacks can fire, since it creates every follower and handler
	/// the stages rely on.
	/// </summary>
	void Init()
	{
		Time.timeScale = 1f;

		ui = FindObjectOfType<UiController>();
		startedAt = Time.time;
		ui.lightText();

		GameManager man = FindObjectOfType<GameManager>();
		man.Reward = 1000;

		player = FindObjectOfType<PlayerController>();
		container = GameObject.Find("PlayerContainer");

		player.alwaysCinematics = true;
		player.canSwitchWeapons = false;

		FlightSystem playerFlight = player.GetComponent<FlightSystem>();
		WeaponController weapon = player.GetComponent<WeaponController>();
		// The player is locked to weapon_iris, because weapon switching is turned off above; the
		// axis callback later reuses this same local to switch to weapon_meteor.
		weapon.SwitchByName("weapon_iris");

		spawnerEnemy = GameObject.Find("SpawnerEnemy");
		// The spawners are found first and only then deactivated, because GameObject.Find returns
		// only active objects; the stored references are used to reactivate them at missionStart.
		spawnerEnemy.SetActive(false);

		spawnerFriend = GameObject.Find("SpawnerFriend");
		spawnerFriend.SetActive(false);

		//deactivate ui controller
		ui.gameObject.SetActive(false);

		//player
		if (player != null && player.gameObject.activeSelf)
		{
			player.flight.disableControls();
			player.flight.stagnantize();
			player.flight.usesFlares = false;
			player.flight.usesDogFight = false;
			player.flight.usesCounterManeuver = false;

			//set parent to container
			if (container)
			{
				// Parenting to PlayerContainer and zeroing the local pose lets the follower added
				// to the container carry the player along PlayerPath.
				player.gameObject.transform.parent = container.transform;

				//set position and rotation
				player.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				player.gameObject.transform.localRotation = Quaternion.identity;

			}

			playerFollower = container.gameObject.AddComponent<Waypoint101Follower>();
			Waypoint101 pw = GameObject.Find("PlayerPath").GetComponent<Waypoint101>();
			playerFollower.switchWaypoints(pw);
		}

		//first enemy
		firstFighter = GameObject.Find("FirstFighter");
		firstFlight = firstFighter.GetComponent<FlightSystem>();

		firstFlight.disableControls();
		firstFlight.stagnantize();

		// Each enemy copies the player's current speed, and its HP is set to 40.
		firstFlight.Speed = playerFlight.Speed;
		firstFlight.throttleScale = 1f;

		DamageManager lfDamage = firstFighter.GetComponent<DamageManager>();
		lfDamage.HP = 40f;

		Waypoint101 wp1 = GameObject.Find("FirstEnemyPath").GetComponent<Waypoint101>();
		firstEnemyFollower = firstFighter.gameObject.AddComponent<Waypoint101Follower>();
		firstEnemyFollower.switchWaypoints(wp1);


		//second enemy
		secondFighter = GameObject.Find("SecondFighter");
		secondFlight = secondFighter.GetComponent<FlightSystem>();

		secondFlight.disableControls();
		secondFlight.stagnantize();

		secondFlight.Speed = playerFlight.Speed;
		secondFlight.throttleScale = 1f;

		DamageManager rfDamage = secondFighter.GetComponent<DamageManager>();
		rfDamage.HP = 40f;

		Waypoint101 wp2 = GameObject.Find("SecondEnemyPath").GetComponent<Waypoint101>();
		secondEnemyFollower = secondFighter.gameObject.AddComponent<Waypoint101Follower>();
		secondEnemyFollower.switchWaypoints(wp2);

		//camera follower
		zoomCamera = GameObject.Find("ZoomCamera").GetComponent<Camera>();
		zoomCameraFollower = zoomCamera.GetComponent<Waypoint101Follower>();

		SwitchCam(player.View.GetComponent<Camera>());
		SwitchCam(zoomCamera);

		//camera follower event
		zoomCameraFollower.OnMove = delegate(Waypoint101Follower _follower, int _index, Waypoint101Node _node)
		{
			if (_node.gameObject.name == "ZoomFOV")
			{	
				// Each OnMove at ZoomFOV moves the FOV a fraction toward 10. At 60 fps the factor
				// is about 0.0167 × 6 = 0.1, so 60 becomes 55 in one frame.
				zoomCamera.fieldOfView = Mathf.Lerp(zoomCamera.fieldOfView, 10f, Time.deltaTime * 6f);
			}


			if (_node.gameObject.name == "ZoomOutFOV")
			{
				zoomCamera.fieldOfView = Mathf.Lerp(zoomCamera.fieldOfView, 60f, Time.deltaTime * 5f);
			}
		};



		//zoom camera gets 60deg fov
		zoomCameraFollower.OnSwitch = delegate(Waypoint101Follower _follower, Waypoint101 _waypoints)
		{
			// Switching the camera onto ZoomCameraPathZoom snaps its field of view back to 60.
			if (_waypoints.gameObject.name == "ZoomCameraPathZoom")
			{
				zoomCamera.fieldOfView = 60f;
			}
		};


		//player follw event
		playerFollower.OnMove = delegate(Waypoint101Follower _follower, int _index, Waypoint101Node _node)
		{
			// At the Flaring node the player drops a flare and the second fighter fires its
			// minigun; this runs on every OnMove report at that node.
			if (_node.gameObject.name == "Flaring")
			{
				//fire flares
				player.flight.throwFlare();

                secondFighter.GetComponent<WeaponController>().LaunchMinigun();
			}

		};


		zoomCameraFollower.OnComplete = delegate(Waypoint101Follower _follower)
		{
			// Only finishing ZoomCameraPathAway ends the intro; completing any other camera path
			// is ignored.
			if (_follower.waypoints.gameObject.name == "ZoomCameraPathAway")
			{

				Time.timeScale = 1f;

				SwitchCam(player.View.GetComponent<Camera>());

				// The path followers stop and the enemies get their flight systems back with
				// controls still disabled.
				playerFollower.enabled = false;
				playerFlight.stablize();
				player.flight.enableControls();

				firstEnemyFollower.enabled = false;
				firstFlight.disableControls();
				firstFlight.destagnantize();
				firstFlight.enabled = true;

				secondEnemyFollower.enabled = false;
				secondFlight.disableControls();
				secondFlight.destagnantize();
				secondFlight.enabled = true;

				ui.ClearMessages();
				ui.AddMessage("base","C&C", "Hit the missile trigger icon on the bottom right", 3f);
				ui.gameObject.SetActive(true);

				// The first fighter is preassigned as the missile target, so the first shot goes
				// at it.
				player.GetComponent<WeaponController>().GetCurrentWeapon().target = firstFighter;
				ui.focusAt("fire");

				this.setCinematicsStage("waitingForFire");
			}
		};

		player.GetComponent<WeaponController>().OnShoot = delegate(WeaponLauncher launcher)
		{
            // Minigun shots are excluded, so only a missile launch advances the stage.
            if (this.cinematicsStage == "waitingForFire" && launcher.gameObject.name != "weapon_minigun")
			{

				// The stage changes first, so further shots in the new stage skip this block.
				this.setCinematicsStage("waitingForFirstEnemyDestruction");

				ui.endFocus();

				player.flight.disableControls();
				player.flight.enabled = true;
			}

            if (this.cinematicsStage == "waitingForSecondFire" && launcher.gameObject.name != "weapon_minigun")
			{

				this.setCinematicsStage("waitingForSecondEnemyDestruction");

				ui.endFocus();

				player.flight.disableControls();
				player.flight.enabled = true;

				//second enemy starts shooting
				secondFlight.disableControls();
				// The second fighter is released with autopilot and target following off.
				secondFlight.FollowTarget = false;
				secondFlight.AutoPilot = false;
				secondFlight.enabled = true;
				secondFlight.destagnantize();
			}
		};


		//first fighter destroyed
		lfDamage.OnDestroy = delegate()
		{
			// The second fighter's weapon is enabled only long enough to fire one weapon_aamram at
			// the player, then disabled again; a hit on the player in the next stage starts the
			// counter-maneuver step.
			WeaponController secondWeapon = secondFighter.GetComponent<WeaponController>();
			secondWeapon.enabled = true;
			secondWeapon.SwitchByName("weapon_aamram");
			secondWeapon.GetCurrentWeapon().target = player.gameObject;
			secondWeapon.LaunchWeapon();
			secondWeapon.enabled = false;

			ui.gameObject.SetActive(false);
			ui.AddMessage("base", "C&C", "Nice shot!", 5f);
		};

		//player hit
		player.GetComponent<DamageManager>().OnHit = delegate()
		{
			// Only a hit taken while waiting for the first enemy's destruction counts; the stage
			// change turns later hits into no-ops here.
			if (this.cinematicsStage == "waitingForFirstEnemyDestruction")
			{
				ui.ClearMessages();
				ui.AddMessage("base", "C&C", "Engage countermaneuvers by clicking on this COUNTER button", 3f);
				ui.gameObject.SetActive(true);


				this.player.flight.usesCounterManeuver = true;

				this.setCinematicsStage("counterManeuvering");

				ui.focusAt("centerIcon");
			}
		};



		//on countermaneuver
		player.flight.OnCounterManeuver = delegate()
		{
			if (this.cinematicsStage == "counterManeuvering")
			{
				ui.endFocus();

				//set rotation of second fighter
				secondFighter.transform.rotation = player.gameObject.transform.rotation;
			}
		};
		//on countermaneuver end
		player.flight.OnCounterManeuverEnd = delegate()
		{
			if (this.cinematicsStage == "counterManeuvering")
			{
				ui.ClearMessages();
				ui.AddMessage("base", "C&C", "Fire away the missile!", 3f);

				secondFlight.disableControls();
				// The second fighter is frozen with controls off and becomes the target of the
				// second missile.
				secondFlight.stagnantize();

				player.GetComponent<WeaponController>().GetCurrentWeapon().target = secondFighter;
				ui.focusAt("fire");

				this.setCinematicsStage("waitingForSecondFire");
			}
		};
		//second fighter destroyed
		rfDamage.OnDestroy = delegate()
		{
			// Guarded by stage, so destroying the second fighter at any other time does not start
			// the controls tutorial.
			if (this.cinematicsStage == "waitingForSecondEnemyDestruction")
			{

				this.setCinematicsStage("tutorialStart");
				ui.enabled = true;
				ui.endFocus();

				playerFlight.destablize();
				player.flight.enableControls();
				player.flight.enableColliders();
				player.flight.usesFlares = true;

				// Restores full player control: direct steering, flares, dogfighting,
				// counter-maneuvers, free cameras and weapon switching.
				player.setControls("direct");
				player.flight.usesFlares = true;
				player.flight.usesDogFight = true;
				player.flight.usesCounterManeuver = true;

				player.alwaysCinematics = false;

				player.canSwitchWeapons = true;

				ui.AddMessage("base", "C&C", "Awesome!", 5f);
				ui.AddMessage("base", "C&C", "Alright Elixir1, time for some controls check.", 3f);
			}
		};



		player.OnAxis = delegate()
		{
			// Both checks sit in one callback, but the first one resets stageTriggeredAt, so the
			// vertical step cannot fire in the same call and waits for an axis call more than 5
			// seconds later.
			if (this.cinematicsStage == "waitingForHorizontalMove" && Time.time > this.stageTriggeredAt + 5f)
			{
				ui.activateLeftThumb("Y");
				this.setCinematicsStage("waitingForVerticalMove");
				ui.ClearMessages();
				ui.AddMessage("base","C&C", "Now move it vertically", 999f);
			}

			if (this.cinematicsStage == "waitingForVerticalMove" && Time.time > this.stageTriggeredAt + 5f)
			{
				ui.showInvertYAxisPanel();

				this.setCinematicsStage("missionStart");
				ui.ClearMessages();
				ui.AddMessage("base","C&C", "Everything seems normal. Go frag some bandits!", 7f);
				ui.dectivateLeftThumb();

				weapon = player.GetComponent<WeaponController>();
				weapon.SwitchByName("weapon_meteor");

				GameObject center = GameObject.Find("CenterOfBattle");
				center.transform.position = player.transform.position;

				// pos.y replaces the vertical part of the forward offset. With forward (0,0,1) and
				// the player at (0,500,0), pos is (0,100,3000), which puts the enemy spawner at
				// (0,600,3000).
				Vector3 pos = player.transform.forward * 3000;
				pos.y = 100;
				spawnerEnemy.transform.position = player.transform.position + pos;
					
				spawnerEnemy.SetActive(true);
				spawnerFriend.SetActive(true);

			}
		};


	}

	/// <summary>
	/// Every stage change goes through here, so the timestamp always belongs to the current stage.
	/// </summary>
	void setCinematicsStage(string stage)
	{
		cinematicsStage = stage;
		stageTriggeredAt = Time.time;
		Debug.Log(stage);
	}

	void Update()
	{
		// started makes Init run on the first frame only.
		if (!started)
		{
			Init();
			started = true;
		}

		// Nine seconds after the second kill the horizontal-thumb prompt appears; its 999-second
		// message stays until the axis callback clears it.
		if (this.cinematicsStage == "tutorialStart" && Time.time > this.stageTriggeredAt + 9f)
		{
			ui.activateLeftThumb("X");
			this.setCinematicsStage("waitingForHorizontalMove");
			ui.AddMessage("base","C&C", "Move your left thumb on the left side of screen", 999f);
		}



		// finalWords keeps the ally's closing lines from being queued again on later frames.
		if (this.cinematicsStage == "missionStart" && Time.time > this.stageTriggeredAt + 12f && !this.finalWords)
		{
			ui.AddMessage("ally", "Dazzler1", "I'll be your support for this mission.", 5f);
			ui.AddMessage("ally", "Dazzler1", "Keep an eye on the radar and chase 'em down.", 20f);
			this.finalWords = true;
		}


	}

	/// <summary>
	/// Turns off the current main camera and its listener, then turns on newCam and its
	/// AudioListener; newCam must carry an AudioListener, as the lookup result is used directly.
	/// </summary>
	void SwitchCam(Camera newCam)
	{
		//disable main camera and its listener
		if (Camera.main != null)
		{
			AudioListener mainListener = Camera.main.GetComponent<AudioListener>();
			if (mainListener != null)
			{
				mainListener.enabled = false;
			}

			Camera.main.enabled = false;
		}
		
		//activate new camera and its listener
		newCam.enabled = true;
		
		AudioListener camListener = newCam.GetComponent<AudioListener>();
		camListener.enabled = true;
	}
}
