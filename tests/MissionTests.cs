/*
 * Plays whole missions in the BaseDefense, Intrusion, Unmanned, DogFights and Motherland scenes.
 * The tests damage or kill objects, click the tutorial's prompts and wait with Play.Until or fixed
 * Host steps. They then check radio text, the weapons the bombers shot, spawners, cameras,
 * waypoint events and scenery motion. Most checks read what was drawn through Play.Shows, and the
 * order of the calls follows the order of the mission.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void BaseDefenseBombsTheCityInWavesUntilSuccess()
	{
		Play.Load("BaseDefense");
		var shots = new List<string>();
		foreach (Waypoint101Follower bomber in Object.FindObjectsOfType<Waypoint101Follower>())
			bomber.GetComponent<WeaponController>().OnShoot = l => shots.Add(bomber.name + " " + l.name);
		DamageManager city = Play.Get<DamageManager>("City");
		UiController ui = Object.FindObjectOfType<UiController>();
		ui.ClearMessages();
		// 55% of HPmax is taken in one hit, which brings the first radio line on the next frame
		// and the second one 16.5 seconds later.
		city.ApplyDamage(city.HPmax * 0.55f, null);
		Host.Frame();
		Assert.True(Play.Shows("City Mayor: We are taking heavy fire."));
		Host.Step(16.5f);
		Assert.True(Play.Shows("City Admin: We are half way dead."));

		Play.Until(() => shots.Contains("B2(Clone) weapon_moab"), 40);
		Assert.Contains("B1(Clone) weapon_mk82", shots);
		Assert.Equal(2, shots.Distinct().Count());

		// Each of five passes first checks that the mission is not yet won, then kills every
		// bomber present; only after the fifth wave does success show.
		for (int wave = 1; wave <= 5; wave++)
		{
			Assert.False(Play.Shows("MISSION ACCOMPLISHED"));
			foreach (Waypoint101Follower bomber in Object.FindObjectsOfType<Waypoint101Follower>()) bomber.GetComponent<DamageManager>().Dead();
			Host.Step(0.1f);
		}
		Assert.True(Play.Shows("MISSION ACCOMPLISHED"));
		Assert.True(Play.Get<NpcSpawner>("EnemySpawnerSouthLake").enabled);
	}

	[Fact]
	public void IntrusionTutorialRunsEveryStageToTheMission()
	{
		Play.Load("Intrusion");
		Play.Until(() => Play.Shows("Tap FIRE >"), 30);
		Host.Click("FIRE");
		Play.Until(() => Play.Shows("Tap COUNTER >"), 20);
		Host.Click("COUNTER");
		// The FIRE prompt comes a second time after COUNTER, within 5 seconds.
		Play.Until(() => Play.Shows("Tap FIRE >"), 5);
		Host.Click("FIRE");
		Play.Until(() => Play.Shows("along X"), 20);
		// Each axis stage is waited out for 5.1 seconds before a single frame of stick input moves
		// the tutorial on.
		Host.Step(5.1f);
		Host.SetAxis("Horizontal", 1);
		Host.Frame();
		Host.SetAxis("Horizontal", 0);
		Assert.True(Play.Shows("along Y"));
		Host.Step(5.1f);
		Host.SetAxis("Vertical", 1);
		Host.Frame();
		Host.SetAxis("Vertical", 0);
		Assert.True(Host.Click("YES"));
		Host.Step(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("InvertY"));
		Assert.True(GameObject.Find("SpawnerEnemy"));
		Assert.Equal("weapon_meteor", Play.Player.GetComponent<WeaponController>().GetCurrentWeapon().name);
		Assert.Equal(2, Play.Game.Killed);
	}

	[Fact]
	public void UnmannedCarrierSequenceBossAndMissileFlight()
	{
		Play.Load("Unmanned");
		GameObject plane = Play.Player;
		// 1000 damage from the plane starts the carrier sequence: by the next frame the enemy
		// spawners are gone and the destruction camera is on.
		Object.FindObjectOfType<AircraftCarrier>().GetComponent<DamageManager>().ApplyDamage(1000, plane);
		Host.Frame();
		Assert.False(GameObject.Find("EnemySpawners"));
		Assert.True(Play.Get<Camera>("DestructionCam").enabled);
		Play.Until(() => GameObject.Find("Raftaar(Clone)") && GameObject.Find("Raftaar(Clone)").GetComponent<Collider>().enabled, 60);
		Assert.True(Play.Shows("Missile 100%"));
		GameObject.Find("Raftaar(Clone)").GetComponent<DamageManager>().ApplyDamage(1000, plane);
		Host.Frame();
		// Once Raftaar is hit, the Player tag is on the missile clone, and it moves back to the
		// plane by the end.
		GameObject missile = Play.Player;
		Assert.Equal("RaftaarPlayer(Clone)", missile.name);
		Host.SetAxis("Vertical", 1);
		Host.Step(1.5f);
		Host.SetAxis("Vertical", 0);
		Assert.True(Vector3.Distance(Camera.main.transform.position, missile.transform.position) < 50);
		Play.Until(() => Play.Shows("MISSION ACCOMPLISHED"), 40);
		Assert.Same(plane, Play.Player);
	}

	[Fact]
	public void FollowerRaisesItsEventsInOrderAndChainsPaths()
	{
		Play.Load("Intrusion");
		Waypoint101Follower follower = Scenes.Obj("Probe", new Vector3(300, 1000, -1000)).AddComponent<Waypoint101Follower>();
		follower.Speed = 800;
		var log = new List<string>();
		follower.OnSwitch = (f, p) => log.Add("switch " + p.name);
		// Consecutive moves toward the same point are logged once, so the expected list holds one
		// move per waypoint.
		follower.OnMove = (f, i, n) => { if (log.Last() != "move " + n.name) log.Add("move " + n.name); };
		follower.OnPoint = (f, i, n) => log.Add("point " + i);
		follower.OnComplete = f => log.Add("complete " + f.waypoints.name);
		follower.switchWaypoints(Play.Get<Waypoint101>("ZoomCameraPathZoom"));
		Host.Step(0.1f);
		Vector3 toTarget = GameObject.Find("PlayerContainer").transform.position - follower.transform.position;
		// A dot above 0.99 means the follower faces within about 8 degrees of PlayerContainer
		// after 0.1 seconds.
		Assert.True(Vector3.Dot(follower.transform.forward, toTarget.normalized) > 0.99f);
		// Five seconds at speed 800 let it finish ZoomCameraPathZoom and chain onto
		// ZoomCameraPathAway, which raises switch, move, point and complete again.
		Host.Step(5);
		Assert.Equal(new[] { "switch ZoomCameraPathZoom", "move ZoomFOV", "point 0", "move Hold", "point 1", "complete ZoomCameraPathZoom",
			"switch ZoomCameraPathAway", "move ZoomOutFOV", "point 0", "move End", "point 1", "complete ZoomCameraPathAway" }, log);
	}

	[Fact]
	public void SceneryFlashesFollowsTheCameraAndTurns()
	{
		Play.Load("DogFights");
		Host.Step(15);
		Assert.Contains("Thunder", Host.Sounds());
		Play.Load("Motherland");
		Host.Frame();
		Assert.True(Object.FindObjectOfType<ParticleSystem>().isStopped);
		Assert.Equal(Camera.main.transform.position + Camera.main.transform.forward * 10, GameObject.Find("Environment").transform.position);
		Play.Load("BaseDefense");
		Transform dish = GameObject.Find("RadarDish").transform;
		float turned = dish.rotation.eulerAngles.y;
		Host.Step(1);
		// The dish turns 45 degrees in one second, with the difference of eulerAngles.y compared
		// to one decimal place.
		Assert.Equal(45, dish.rotation.eulerAngles.y - turned, 1);
	}
}
