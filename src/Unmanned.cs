/*
 * Runs a carrier-strike mission with a scripted ending. Start sets the reward, music and briefing,
 * and hooks the carrier's destruction to carrierSequence. That sequence stops both spawner groups
 * and replaces the carrier with a copy of its mesh, which moves along CarrierWaypoints under a
 * destruction camera. When that path ends, a missile boss spawns on its own path. Destroying the
 * boss hides the player and spawns a controllable missile; Update watches its height, swaps the
 * original player back at 25000 units, brightens the ambient light and shows the success panel 4
 * seconds later.
 */
using UnityEngine;


public class Unmanned : MonoBehaviour
{
	AircraftCarrier carrier;
	DamageManager carrierDamage;
	UiController ui;
    public GameObject RaftaarEnemy;
    public GameObject RaftaarPlayer;
	/// <summary>
	/// True while the player flies the spawned missile; missile and newPlayer then refer to the
	/// same object.
	/// </summary>
	private bool missileControl = false;
	private GameObject missile;

	private bool missileBlast = false;
	private float missileBlastAt = 0f;

	/// <summary>
	/// Kept so the hidden player can be reactivated once the missile reaches its target height.
	/// </summary>
	private GameObject originalPlayer;
	private GameObject newPlayer;

	void Start()
	{
		carrier = FindObjectOfType<AircraftCarrier>();
		carrierDamage = carrier.GetComponent<DamageManager>();
		ui = FindObjectOfType<UiController>();
		GameManager manager = FindObjectOfType<GameManager>();
		manager.Reward = 4000;

		BgmManager.Play("Unmanned");

		ui.AddMessageDelay (1f);

		ui.AddMessage ("base", "C&C", "Holiday season folks!", 5f);

		ui.AddMessageDelay (1f);

		ui.AddMessage ("base", "C&C", "Neutralize the enemy aircraft carrier", 5f);

		ui.AddMessageDelay (1f);

        ui.AddMessage("ally", "Dazzler1", "And shoot down the incoming bandits.", 5f);

		carrierDamage.OnDestroy = delegate ()
		{
			this.carrierSequence();
		};

	}

	void Update()
	{

		if (missileControl)
		{
			// Threshold in world units on the missile's y position.
			if (missile.transform.position.y >= 25000f)
			{

				missileControl = false;
				missile = null;
				missileBlast = true;
				missileBlastAt = Time.time;

				// After swapping the active player, the flight view and UI are reset so they pick
				// up the restored player.
				newPlayer.SetActive(false);
				originalPlayer.SetActive(true);

				//update flight follower
                FlightView flightView = FindObjectOfType<FlightView>();
				flightView.ResetFollower();

				//update player reference
				ui.ResetPlayer();

			}
		}


		if (missileBlast)
		{
			// With deltaTime 0.02 the factor is 0.008, so an intensity of 1 rises to about 1.63 in
			// one frame and keeps approaching 80.
			RenderSettings.ambientIntensity = Mathf.Lerp(RenderSettings.ambientIntensity, 80f, Time.deltaTime * 0.4f);


			// missileBlast stays set, so from 4 seconds on this call is made on every frame.
			if (Time.time > missileBlastAt + 4f)
			{
				ui.showSuccessPanel();
			}
		}

    
	}

    private void carrierSequence ()
	{

		Time.timeScale = 1f;

		// Both groups must still be active here, since GameObject.Find only returns active
		// objects.
		GameObject.Find ("EnemySpawners").SetActive (false);
		GameObject.Find ("FriendlySpawners").SetActive (false);

		ui.ClearMessages ();

		ui.AddMessage ("ally", "Dazzler2", "Take that!", 5f);
		ui.AddMessage ("ally", "Dazzler1", "Good work guys.", 5f);

		//instantiate carrier
		MeshRenderer carrierMesh = carrier.gameObject.GetComponentInChildren<MeshRenderer>();

       
		// Copies only the object holding the first child MeshRenderer at the carrier's pose;
		// setting its localScale to the mesh's lossyScale keeps the root-level copy at the same
		// world size.
		GameObject dummyCarrier = Instantiate (carrierMesh.gameObject, carrier.transform.position, carrier.transform.rotation);
		dummyCarrier.transform.localScale = carrierMesh.gameObject.transform.lossyScale;

		// The real carrier is destroyed only after the copy has taken its pose.
		Destroy(carrier.gameObject);
       

        //set up waypoint and follower
        Waypoint101Follower follower = dummyCarrier.AddComponent<Waypoint101Follower>();
		Waypoint101 dummyWaypoints = GameObject.Find ("CarrierWaypoints").GetComponent<Waypoint101> ();
		follower.switchWaypoints(dummyWaypoints);

		//camera for destruction
		Camera destructionCam = GameObject.Find ("DestructionCam").GetComponent<Camera>();
		destructionCam.enabled = true;

		Waypoint101Follower destructionCamFollower = destructionCam.GetComponent<Waypoint101Follower>();
		Waypoint101 cameraWaypoints = GameObject.Find("CameraWaypoints").GetComponent<Waypoint101>();
		// The destruction camera's path rotates toward the moving copy.
		cameraWaypoints.rotationTarget = dummyCarrier;
		destructionCamFollower.switchWaypoints(cameraWaypoints);

        //on final waypoint
		follower.OnComplete = delegate(Waypoint101Follower _follower)
		{
            GameObject raftaarEnemy = Instantiate(RaftaarEnemy, dummyCarrier.transform.position, dummyCarrier.transform.rotation);

            Waypoint101 raftaarWaypoints = GameObject.Find("RaftaarWaypoints").GetComponent<Waypoint101>();
            Waypoint101Follower raftaarFollower = raftaarEnemy.AddComponent<Waypoint101Follower>();
            // The boss path is assigned directly, not through switchWaypoints.
            raftaarFollower.waypoints = raftaarWaypoints;

            cameraWaypoints.rotationTarget = raftaarEnemy;

            // Flags the boss in its damage manager and names it Missile.
            raftaarEnemy.GetComponent<DamageManager>().Boss = true;
            raftaarEnemy.GetComponent<DamageManager>().BossName = "Missile";

            //prevent premature eyeball contact
            raftaarEnemy.GetComponent<Collider>().enabled = false;

            Waypoint101 missileCameraWaypoints = GameObject.Find("MissileCameraWaypoints").GetComponent<Waypoint101>();
            missileCameraWaypoints.rotationTarget = raftaarEnemy;
            destructionCamFollower.switchWaypoints(missileCameraWaypoints);


            ui.AddMessage("base", "C&C", "...", 5f);

			raftaarFollower.OnComplete = delegate(Waypoint101Follower __follower)
			{
                // The collider comes back only when the boss finishes its launch path, so it
                // cannot be hit before then.
                raftaarEnemy.GetComponent<Collider>().enabled = true;

				destructionCam.enabled = false;
				Time.timeScale = 1f;

				ui.ClearMessages ();

                ui.AddMessage("base", "C&C", "Some missile has taken off from the carrier.", 5f);
				ui.AddMessage("base", "C&C", "Shoot it down!.", 5f);

				ui.AddMessageDelay (3f);

				ui.AddMessage("ally", "Dazzler1", "It's an armed missile.", 5f);
				ui.AddMessage("ally", "Dazzler2", "Nuclear!", 5f);

                AdsManager.showInterstitialAd();

                // The boss follower is disabled once its path is done.
                __follower.enabled = false;

            };

			//on nuclear destroyed
            raftaarEnemy.GetComponent<DamageManager>().OnDestroy = delegate()
            {
                //prevent eyeball kill
                raftaarEnemy.GetComponent<Collider>().enabled = false;

                //deactivate player
                originalPlayer = FindObjectOfType<PlayerController>().gameObject;
                originalPlayer.gameObject.SetActive(false);

                //spawn player missile
                newPlayer = Instantiate(RaftaarPlayer, raftaarEnemy.transform.position, raftaarEnemy.transform.rotation);
                

               //update flight follower
                FlightView flightView = FindObjectOfType<FlightView>();
                flightView.ResetFollower();


                //update player reference
                ui.ResetPlayer();


                ui.ClearMessages ();
				ui.AddMessage("base", "C&C", "Amazing work!", 5f);
				ui.AddMessage("base", "C&C", "Intel has taken control of the missile.", 5f);
                ui.AddMessageDelay (3f);

				ui.AddMessage("base", "C&C", "Safely take it up to 40,000 ft.", 20f);
                ui.AddMessageDelay(1f);

				ui.AddMessage("ally", "Dazzler2", "Good luck.", 5f);


                //control 
                missileControl = true;
                missile = newPlayer;

            };

		};



	}






    
}
