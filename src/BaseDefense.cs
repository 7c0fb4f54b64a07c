/*
 * Runs a wave-based bomber defence mission. Start plays the music, sets the reward, finds six
 * waypoint paths, starts wave 0 and hooks the city's hit callback so it posts one-time warnings at
 * 75%, 50% and 20% health. spawnBomber builds each bomber as a path follower and adds it to the
 * spawned count. The count drops when the bomber finishes its path or is destroyed, and checkWave
 * then starts the next wave once the count is zero. Waves 0 to 4 spawn bombers and enable named
 * NPC spawners, and wave 5 shows the success panel.
 */
using UnityEngine;


public class BaseDefense : MonoBehaviour
{

	public GameObject B1Prefab;
	public GameObject B2Prefab;

	/// <summary>
	/// Index of the current wave; only checkWave advances it.
	/// </summary>
	int wave = 0;
	/// <summary>
	/// Number of current-wave bombers still flying; spawnBomber raises it and each bomber's
	/// completion and destruction callbacks lower it.
	/// </summary>
	int spawned = 0;

	/// <summary>
	/// Waypoint paths found by name in Start; they must be assigned before startWave(0), which
	/// passes WP1 and WP2 to spawnBomber.
	/// </summary>
	GameObject WP1, WP2, WP3, WP4, WP5, WP6;

	UiController ui;




	// Use this for initialization
	void Start()
	{
		BgmManager.Play("BaseDefense");

		ui = FindObjectOfType<UiController>();

		WP1 = GameObject.Find("WP1");
		WP2 = GameObject.Find("WP2");
		WP3 = GameObject.Find("WP3");
		WP4 = GameObject.Find("WP4");
		WP5 = GameObject.Find("WP5");
		WP6 = GameObject.Find("WP6");

		GameManager manager = FindObjectOfType<GameManager>();
		manager.Reward = 1500;

		startWave(0);

		// One-shot flags captured by the OnHit closure, so each pair of warnings is posted once
		// even if OnHit runs many times.
		bool annoyed1 = false;
		bool annoyed2 = false;
		bool annoyed3 = false;

		DamageManager cityDamage = GameObject.Find("City").GetComponent<DamageManager>();
		cityDamage.OnHit = delegate ()
		{
			// The thresholds are checked independently, so one hit that takes the city from full
			// health to 40% posts both the 75% and the 50% warnings in the same call.
			if (cityDamage.HP / cityDamage.HPmax < 0.75f && !annoyed1)
			{
				ui.AddMessage ("base", "City Mayor", "We are taking heavy fire.", 8);
				ui.AddMessage ("base", "C&C", "*&#^$@! Use some other missile and shoot these *%$@# down!", 8);
				annoyed1 = true;	
			}

			if (cityDamage.HP / cityDamage.HPmax < 0.5f && !annoyed2)
			{
				ui.AddMessage ("base", "City Admin", "We are half way dead. Requesting immediate air support.", 8);
				ui.AddMessage ("base", "C&C", "Dazzler3 is enroute. ETA 2 mikes.", 15);
				annoyed2 = true;	
			}

			if (cityDamage.HP / cityDamage.HPmax < 0.2f && !annoyed3)
			{
				ui.AddMessage ("base", "C&C", "How hard can it #%*%ing be to shoot a few #$@*%ing bombers down.", 8);
				ui.AddMessage ("base", "City Mayor", "The city is collapsing.", 8);
				annoyed3 = true;
				
			}

	};
}

// Update is called once per frame
void Update()
{

}

/// <summary>
/// Each branch matches one fixed index, so an index above 5 does nothing; checkWave's increment
/// decides which branch runs next.
/// </summary>
void startWave(int waveIndex = 0)
{

	if (waveIndex == 0)
	{
		ui.AddMessage("ally", "Dazzler 1", "Bandits inbound, 30km 12 o'clock.", 6f);
		ui.AddMessage("ally", "Dazzler 2", "Alright, let's smoke 'em out.", 6f);

		ui.AddMessage("base", "C&C", "Protect the city centre at all costs!", 15f);


		spawnBomber(B1Prefab, WP1, "carpet");
		spawnBomber(B2Prefab, WP2, "guided");
		activateSpawner("EnemySpawnerLakeside");
	}


	if (waveIndex == 1)
	{
		ui.AddCheckpoint();
		ui.AddMessage("base", "C&C", "The second wave of bombers is inbound.", 5f);
		ui.AddMessage("ally", "Dazzler 1", "Bandits coming from the east.",6f);

		spawnBomber(B1Prefab, WP3, "guided");
		spawnBomber(B2Prefab, WP5, "carpet");
		activateSpawner("EnemySpawnerDeepLakeside");

        AdsManager.showInterstitialAd();
	}

	if (waveIndex == 2)
	{
		ui.AddCheckpoint();

        AdsManager.showInterstitialAd();

		ui.AddMessage("base", "C&C", "Third wave is a...", 5f);
		ui.AddMessage("ally", "Dazzler 2", "It's a single bomber, coming from the north.", 6f);

		ui.AddMessage("ally", "Dazzler 1", "North remembers, eh?", 6f);

		spawnBomber(B2Prefab, WP4, "carpet");

		activateSpawner("EnemySpawnerWest");
	}

	if (waveIndex == 3)
	{
		ui.AddCheckpoint();
		ui.AddMessage("base", "C&C", "Fourth wave inbound.", 5f);
        ui.AddMessage("base", "C&C", "Bombers coming from multiple directions", 5f);

        spawnBomber(B1Prefab, WP5, "carpet");
		spawnBomber(B1Prefab, WP6, "carpet");
	}

	if (waveIndex == 4)
	{
        ui.AddCheckpoint();
		ui.AddMessage("base", "C&C", "Final wave ahead.", 5f);
		spawnBomber(B2Prefab, WP5, "guided");
		activateSpawner("EnemySpawnerSouthLake");
	}


	if (waveIndex == 5)
	{
        ui.showSuccessPanel();
	}
}

void checkWave()
{
	// Called after every decrement; the next wave starts only when no bomber of the current wave
	// remains.
	if (spawned == 0)
	{
		wave++;
		startWave(wave);
	}
}

void spawnBomber(GameObject bomber, GameObject waypoints, string attackType = "carpet")
{
	// This local shadows the counter field, which is why the counter is reached through
	// this.spawned below.
	GameObject spawned = Instantiate(bomber);

	Waypoint101Follower follower = spawned.AddComponent<Waypoint101Follower>();
	follower.waypoints = waypoints.GetComponent<Waypoint101>();

	AIController ai = spawned.GetComponent<AIController>();
	// The bomber's own AI, and its flight system further down, are switched off, leaving movement
	// to the added follower.
	ai.enabled = false;

	follower.OnComplete = delegate(Waypoint101Follower _follower)
	{
		// When the path ends the bomber is destroyed here and released from the wave count.
		Destroy(_follower.gameObject);

		this.spawned--;
		this.checkWave();
	};

	if (attackType == "carpet")
	{
		// Carpet bombers launch weapon_mk82 on every OnMove call whose current node is CarpetStart
		// or GuidedPoint, so drops repeat as long as the follower reports such a node.
		follower.OnMove = delegate(Waypoint101Follower _follower, int index, Waypoint101Node _node)
		{

			if (_node !=  null)
				{
					if (_node.gameObject.name == "CarpetStart" || _node.gameObject.name == "GuidedPoint")
					{
						_follower.GetComponent<WeaponController>().LaunchByName("weapon_mk82");
					}
				}
			};
	}
	else if (attackType == "guided")
	{
		// Guided bombers use OnPoint instead and launch weapon_moab only at the GuidedPoint node.
		follower.OnPoint = delegate(Waypoint101Follower _follower, int index, Waypoint101Node _node)
		{

			if (_node != null)
			{
				if (_node.gameObject.name == "GuidedPoint")
				{
					_follower.GetComponent<WeaponController>().LaunchByName("weapon_moab");
				}
			}
		};
	}

	FlightSystem flight = spawned.GetComponent<FlightSystem>();
	flight.enabled = false;

	DamageManager damage = spawned.GetComponent<DamageManager>();
	damage.OnDestroy = delegate()
	{
		this.spawned--;
		this.checkWave();
	};

	WeaponController weapon = spawned.GetComponent<WeaponController>();
	if (weapon != null)
	{
		// Bomber weapons target objects tagged Friend or Player.
		weapon.TargetTag = new string[2] {"Friend", "Player"};
	}


	// The bomber is counted only after every callback that decrements the counter has been
	// attached.
	this.spawned++;
}



/// <summary>
/// Enables the NpcSpawner component on the scene object with the given name.
/// </summary>
void activateSpawner(string name)
{
	GameObject spawner = GameObject.Find(name);
	spawner.GetComponent<NpcSpawner>().enabled = true;
}


}
