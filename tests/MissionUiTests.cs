/*
 * Checks timed radio briefings, the success and failure panels with their one-time reward,
 * spawners that wait on others, and groups that appear when earlier waves die. The tests step Host
 * time in fixed amounts and read the drawn text, GameUI status and Economy credits at each point.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class MissionUiTests
{
	/// <summary>
	/// Radio lines are drawn as team, " | ", then the message, so any text holding that separator
	/// counts as a radio line on screen.
	/// </summary>
	static bool Radio() { return Host.Screen().Any(s => s.Contains(" | ")); }

	[Fact]
	public void BriefingComesInOrderWithItsDelaysAndClears()
	{
		Play.Load("DogFights");
		Assert.Contains("DogFights", Host.Sounds());
		// The first line is off screen at 1.5 seconds and on by 2.5; it is gone by 7.5, and the
		// second line shows at 8.5.
		Host.Step(1.5f);
		Assert.False(Radio());
		Host.Step(1);
		Assert.True(Play.Shows("base | C&C: Bandits at 12 o clock."));
		Host.Step(5);
		Assert.False(Radio());
		Host.Step(1);
		Assert.True(Play.Shows("ally | Carl1: Watch your back, and smoke em."));
		Object.FindObjectOfType<UiController>().ClearMessages();
		Host.Step(5);
		Assert.False(Radio());
	}

	[Fact]
	public void SuccessCreditsTheRewardOnceAndReachesGameUiAfterStopInterval()
	{
		Play.Load("DogFights");
		UiController ui = Object.FindObjectOfType<UiController>();
		// Two successes and a later failure credit 1500 only once, and the failure changes
		// nothing; GameUI's status is still empty at 4.5 seconds and set at 5.5.
		ui.showSuccessPanel();
		ui.showSuccessPanel();
		ui.showFailedPanel();
		Host.Frame();
		Assert.Equal(1500, Economy.getCredits());
		Assert.True(Play.Shows("MISSION ACCOMPLISHED"));
		Assert.True(Play.Shows("Reward: 1500 credits"));
		GameUI gameUi = Object.FindObjectOfType<GameUI>();
		Host.Step(4.5f);
		Assert.Equal(string.Empty, gameUi.status);
		Host.Step(1);
		Assert.Equal("accomplished", gameUi.status);

		Play.Load("Motherland");
		// When failure comes first, the later success pays nothing and the status stays failed.
		Object.FindObjectOfType<UiController>().showFailedPanel();
		Object.FindObjectOfType<UiController>().showSuccessPanel();
		Host.Step(6);
		Assert.Equal(0, Economy.getCredits());
		Assert.Equal("failed", Object.FindObjectOfType<GameUI>().status);
	}

	[Fact]
	public void SpawnerSpawnsInTurnFinishesAndStartsItsDependant()
	{
		Play.Load("DogFights");
		NpcSpawner enemies = Play.Get<NpcSpawner>("EnemySpawner");
		enemies.total = 2;
		NpcSpawner later = Scenes.Obj("Reinforcements", Vector3.zero).AddComponent<NpcSpawner>();
		later.Objectman = enemies.Objectman;
		later.dependenies = new[] { enemies };
		later.messageTeam = "ally";
		later.messageTitle = "Carl3";
		// Spawns come about 3 seconds apart: one child at 3.1 seconds, two at 6.1, and still two
		// at 9.1 because total is 2.
		Host.Step(3.1f);
		Assert.Equal(1, enemies.transform.childCount);
		Host.Step(3);
		Assert.Equal(2, enemies.transform.childCount);
		Host.Step(3);
		Assert.Equal(2, enemies.transform.childCount);
		Assert.False(later.enabled);
		// Killing both children finishes the spawner; its dependant is enabled on the next frame
		// and then spawns one fighter.
		foreach (Transform npc in enemies.transform) npc.GetComponent<DamageManager>().Dead();
		Host.Frame();
		Assert.True(enemies.finished);
		Assert.True(later.enabled);
		Host.Frame();
		Assert.True(Play.Shows("MISSION ACCOMPLISHED"));
		Assert.Single(later.transform.Cast<Transform>());
	}

	[Fact]
	public void GroupShowsItsChildrenWhenItsDependenciesFinish()
	{
		Play.Load("Motherland");
		GroupSpawner first = Play.Get<GroupSpawner>("FirstWave"), second = Play.Get<GroupSpawner>("SecondWave");
		Assert.Equal(3, second.transform.childCount);
		Assert.All(second.transform.Cast<Transform>(), c => Assert.False(c.gameObject.activeSelf));
		// Killing the first wave within 3 seconds finishes it, activates all 3 hidden children of
		// the second and shows CHECKPOINT 1.
		foreach (Transform fighter in first.transform) fighter.GetComponent<DamageManager>().Dead();
		Host.Step(3);
		Assert.True(first.finished);
		Assert.All(second.transform.Cast<Transform>(), c => Assert.True(c.gameObject.activeSelf));
		Assert.True(Play.Shows("CHECKPOINT 1"));
		foreach (Transform fighter in second.transform) fighter.GetComponent<DamageManager>().Dead();
		Host.Step(3);
		Assert.True(Play.Shows("MISSION ACCOMPLISHED"));
	}
}
