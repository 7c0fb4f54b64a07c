/*
 * Drives weapons and damage through loaded scenes: each test loads a scene with Play, spawns or
 * adjusts objects, advances time with Host.Frame or Host.Step, and then checks DamageManager
 * state, movers, sounds and the game's score and status.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class WeaponsTests
{
	[Fact]
	public void PlayersMissileKillsAnEnemyAndScores()
	{
		Play.Load("DogFights");
		GameObject enemy = Play.Enemy(new Vector3(0, 1000, -2200));
		DamageManager damage = enemy.GetComponent<DamageManager>();
		// HP is lowered and hits are counted so the test can show that a single missile hit
		// brought the enemy down.
		damage.HP = 50;
		int hits = 0;
		damage.OnHit = () => hits++;
		// With flight and AI off, the enemy stays still at its spawn point.
		enemy.GetComponent<FlightSystem>().enabled = enemy.GetComponent<AIController>().enabled = false;
		Rigidbody debris = Scenes.Obj("Debris", enemy.transform.position + new Vector3(0, 30, 0)).AddComponent<Rigidbody>();
		debris.useGravity = false;
		debris.gameObject.AddComponent<Collider>();
		WeaponController weapon = Play.Player.GetComponent<WeaponController>();
		weapon.SwitchByName("weapon_meteor");
		weapon.LaunchWeapon();
		Play.Until(() => !enemy, 10);
		Assert.Equal(1, hits);
		Host.Frame();
		Assert.Contains("Explosion", Host.Sounds());
		Assert.True(debris.velocity.y > 5);
		// After 3.1 seconds, every Explosion object must be gone.
		Host.Step(3.1f);
		Assert.Empty(Object.FindObjectsOfType<Explosion>());
		Assert.Equal(25, Play.Game.Score);
		Assert.Equal(1, Play.Game.Killed);

		// a kill by anyone but the player scores nothing
		GameObject other = Play.Enemy(new Vector3(0, 1000, 0));
		// The enemy is named as its own damage source, so this kill is not the player's and the
		// score stays at 25.
		other.GetComponent<DamageManager>().ApplyDamage(500, other);
		Host.Frame();
		Assert.False(other);
		Assert.Equal(25, Play.Game.Score);
	}

	[Fact]
	public void BombFallsAndGoesOffAtTheGroundItMeasured()
	{
		Play.Load("BaseDefense");
		DamageManager city = Play.Get<DamageManager>("City");
		GameObject bomber = UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectOfType<BaseDefense>().B1Prefab, new Vector3(0, 800, -100), Quaternion.identity);
		bomber.GetComponent<FlightSystem>().enabled = false;
		bomber.GetComponent<WeaponController>().LaunchByName("weapon_mk82");
		Host.Frame();
		MoverBomb bomb = UnityEngine.Object.FindObjectOfType<MoverBomb>();
		float lowest = float.MaxValue;
		// The height is recorded each step while the bomb exists, so once it is gone, lowest holds
		// its last height, which is where it went off.
		Play.Until(() => { if (bomb) lowest = bomb.transform.position.y; return !bomb; }, 15);
		// it went off on reaching the top of the City's sphere, which its ray met
		Assert.InRange(lowest, 380, 390);
		Assert.True(city.HP < city.HPmax);
	}

	[Fact]
	public void FlareDecoysASeekingMissileWithinReach()
	{
		Play.Load("DogFights");
		GameObject enemy = Play.Enemy(new Vector3(0, 1000, -3300));
		WeaponController weapon = enemy.GetComponent<WeaponController>();
		// The missile is aimed at the player 3300 units away; the AI is off so it fires nothing
		// else.
		weapon.GetCurrentWeapon().target = Play.Player;
		enemy.GetComponent<AIController>().enabled = false;
		weapon.LaunchWeapon();
		Host.Step(0.5f);
		MoverMissile missile = UnityEngine.Object.FindObjectOfType<MoverMissile>();
		Assert.False(missile.missed);
		Play.Player.GetComponent<FlightSystem>().throwFlare();
		Host.Step(0.1f);
		Assert.True(missile.missed);
		Assert.Equal("Flare(Clone)", missile.Target.name);
	}

	[Fact]
	public void BossDiesWithItsLastPartAndRaisesOnDestroyOnce()
	{
		Play.Load("Motherland");
		GameObject boss = Scenes.Obj("Boss", Vector3.zero);
		DamageManager bossDamage = boss.AddComponent<DamageManager>();
		boss.AddComponent<ParentDependency>();
		DamageManager[] parts = { Scenes.Obj("Wing", Vector3.zero, boss).AddComponent<DamageManager>(), Scenes.Obj("Tail", Vector3.zero, boss).AddComponent<DamageManager>() };
		int destroyed = 0;
		bossDamage.OnDestroy = () => destroyed++;
		Host.Frame();
		// Destroying one of the two parts must leave the boss alive.
		parts[0].ApplyDamage(200, null);
		Host.Frame();
		Assert.True(boss);
		// Killing the last part and also calling Dead on the boss must still raise OnDestroy only
		// once.
		parts[1].Dead();
		bossDamage.Dead();
		Host.Frame();
		Assert.False(boss);
		Assert.Equal(1, destroyed);
	}

	[Fact]
	public void PlayerKilledShowsTheFailedPanel()
	{
		Play.Load("DogFights");
		DamageManager damage = Play.Player.GetComponent<DamageManager>();
		damage.Regenerate = true;
		damage.ApplyDamage(100, null);
		Host.Step(2);
		// The two seconds of regeneration after the 100 damage are checked here.
		Assert.Equal(404, damage.HP, 0);
		damage.ApplyDamage(1000, null);
		Host.Step(0.1f);
		Assert.True(Play.Shows("MISSION FAILED"));
		Assert.Equal("failed", Play.Game.status);
	}
}
