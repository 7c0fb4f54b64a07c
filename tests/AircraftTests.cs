/*
 * Flies the player's aircraft and the AI's in the DogFights and Unmanned scenes by feeding axes
 * and button clicks through Host and stepping time. The tests then check position, heading,
 * spawned missiles, flares and events. Each test starts with Play.Load, which gives it fresh saved
 * values. Some steps change a setting or a flag partway through, and the later asserts show that
 * the change takes effect without a reload.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class AircraftTests
{
	[Fact]
	public void StickTurnsAndClimbsAndButtonsFire()
	{
		Play.Load("DogFights");
		PlayerController player = Play.Player.GetComponent<PlayerController>();
		int moved = 0;
		player.OnAxis = () => moved++;
		Vector3 start = player.transform.position;
		Host.SetAxis("Horizontal", 1);
		Host.SetAxis("Vertical", 1);
		Host.Step(1);
		Assert.True(moved > 0);
		Assert.True(player.transform.position.y > start.y + 20);
		Assert.True(Mathf.Abs(player.transform.forward.x) > 0.1f);
		// InvertY is set while the stick is still held up, so forward.y falling over the next half
		// second shows the setting is read during flight.
		PlayerPrefs.SetInt("InvertY", 1);
		float climb = player.transform.forward.y;
		Host.Step(0.5f);
		Assert.True(player.transform.forward.y < climb);
		Host.SetAxis("Vertical", 0);

		// Two frames pass before counting, and Assert.Single shows that one click fires one
		// missile rather than one per frame.
		Host.Click("FIRE");
		Host.Frame();
		Host.Frame();
		Assert.Single(Object.FindObjectsOfType<MoverMissile>());
	}

	[Fact]
	public void DisabledOrStagnantAircraftIgnoresTheStick()
	{
		Play.Load("DogFights");
		FlightSystem flight = Play.Player.GetComponent<FlightSystem>();
		// The stick stays at full Vertical from here on, so every height check below measures what
		// the current mode allows, starting from a height of 1000 that is compared to one decimal
		// place.
		flight.disableControls();
		Host.SetAxis("Vertical", 1);
		Host.Step(0.5f);
		Assert.Equal(1000, flight.transform.position.y, 1);
		flight.enableControls();
		flight.stablize();
		Host.Step(0.5f);
		Assert.Equal(1000, flight.transform.position.y, 1);
		// Stagnant holds the exact position even with the stick held, and enableControls alone is
		// enough to make it climb more than 10 units again.
		flight.destablize();
		flight.stagnantize();
		Vector3 held = flight.transform.position;
		Host.Step(0.5f);
		Assert.Equal(held, flight.transform.position);
		flight.enableControls();
		Host.Step(0.5f);
		Assert.True(flight.transform.position.y > held.y + 10);
	}

	[Fact]
	public void FlagsGateFlaresAndCounterManeuver()
	{
		Play.Load("DogFights");
		FlightSystem flight = Play.Player.GetComponent<FlightSystem>();
		flight.usesFlares = false;
		flight.usesCounterManeuver = false;
		Play.Player.GetComponent<PlayerController>().canSwitchWeapons = false;
		flight.throwFlare();
		Host.Frame();
		Assert.Empty(Object.FindObjectsOfType<FlareController>());
		// Click's result is used as whether that button was on screen; with the flags off neither
		// COUNTER nor SWITCH is drawn.
		Assert.False(Host.Click("COUNTER"));
		Assert.False(Host.Click("SWITCH"));

		string events = string.Empty;
		flight.OnCounterManeuver = () => events += "start ";
		flight.OnCounterManeuverEnd = () => events += "end";
		flight.usesFlares = true;
		flight.usesCounterManeuver = true;
		// One frame is needed so the buttons are drawn again with the flags on before they are
		// clicked.
		Host.Frame();
		Assert.True(Host.Click("FLARES"));
		Assert.True(Host.Click("COUNTER"));
		Host.Step(1);
		Assert.Single(Object.FindObjectsOfType<FlareController>());
		Assert.Equal("start ", events);
		// The end event is still missing after 1 second and present by 2.5 seconds after the
		// click.
		Host.Step(1.5f);
		Assert.Equal("start end", events);
	}

	[Fact]
	public void AiChasesAndFiresAtItsTargetTagsOnlyAndReportsToItsSpawner()
	{
		Play.Load("DogFights");
		NpcSpawner spawner = Play.Get<NpcSpawner>("EnemySpawner");
		// 3.5 seconds is enough for the spawner's first fighter; Assert.Same shows the AI shares
		// the spawner's tag array itself, not a copy.
		Host.Step(3.5f);
		AIController ai = Object.FindObjectOfType<AIController>();
		Assert.Equal(spawner, ai.spawner);
		Assert.Same(spawner.TargetTags, ai.TargetTag);
		Quaternion before = ai.transform.rotation;
		Host.Step(0.5f);
		Assert.True(Quaternion.Angle(before, ai.transform.rotation) > 5);

		// in range and ahead of one that only hunts friends, the player draws no fire
		foreach (MonoBehaviour m in Object.FindObjectsOfType<NpcSpawner>()) m.enabled = false;
		GameObject hunter = Play.Enemy(Play.Player.transform.position + new Vector3(0, 0, -600));
		hunter.GetComponent<AIController>().TargetTag = new[] { "Friend" };
		// Every other AI is killed so that any missile found can only be the hunter's; the tag
		// array is then replaced whole rather than edited.
		foreach (AIController other in Object.FindObjectsOfType<AIController>()) if (other.gameObject != hunter) other.GetComponent<DamageManager>().Dead();
		Host.Step(1);
		Assert.DoesNotContain(Object.FindObjectsOfType<MoverMissile>(), m => m.Owner == hunter);
		hunter.GetComponent<AIController>().TargetTag = new[] { "Player" };
		Host.Step(1);
		Assert.Contains(Object.FindObjectsOfType<MoverMissile>(), m => m.Owner == hunter);
	}

	[Fact]
	public void HudMarksEnemiesInViewAndDogFightsFliesWithTheCockpitHud()
	{
		Play.Load("Unmanned");
		// The count of marks before the two enemies are added is kept, so marks already in the
		// scene don't matter; only the enemy 1500 ahead adds one.
		int marks = Host.Screen().Count(s => s == "(navEnemy)");
		Play.Enemy(Play.Player.transform.position + new Vector3(0, 0, 1500));
		Play.Enemy(Play.Player.transform.position + new Vector3(0, 0, -1500));
		Host.Frame();
		Assert.Equal(marks + 1, Host.Screen().Count(s => s == "(navEnemy)"));
		Assert.DoesNotContain("(crosshair)", Host.Screen());

		Play.Load("DogFights");
		Play.Enemy(Play.Player.transform.position + new Vector3(0, 0, 1500));
		Play.Enemy(Play.Player.transform.position + new Vector3(0, 0, -1500));
		Host.Frame();
		Assert.Single(Host.Screen(), "(navEnemy)");
		Assert.Contains("Radar: 2 enemies, 0 friends", Host.Screen());
		foreach (string part in new[] { "(crosshair)", "(horizon)", "(ladder)" }) Assert.Contains(part, Host.Screen());
		// Some drawn text must start with 250, or with 249.9 to allow for float rounding.
		Assert.Contains(Host.Screen(), s => s.StartsWith("250") || s.StartsWith("249.9"));
	}

	[Fact]
	public void MissileCameraFollowsTheLaunchAndHandsBack()
	{
		Play.Load("DogFights");
		PlayerController player = Play.Player.GetComponent<PlayerController>();
		player.alwaysCinematics = true;
		Play.Enemy(player.transform.position + new Vector3(0, 0, 1000));
		Camera missileCam = Object.FindObjectOfType<MissileCamController>().GetComponent<Camera>();
		Host.Click("FIRE");
		Host.Step(0.1f);
		Assert.Same(missileCam, Camera.main);
		Host.Step(6);
		Assert.Same(player.View.GetComponent<Camera>(), Camera.main);
		// After the handback, the view sits at the player's position plus its Offset turned by the
		// player's rotation.
		Assert.Equal(player.View.transform.position, player.transform.position + player.transform.rotation * player.View.Offset);
	}
}
