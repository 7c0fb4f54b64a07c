using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Missions
{
	[Fact]
	public void DogFightsBriefsThePlayer()
	{
		Scenes.Load("DogFights");
		Host.Step(2.1f);
		Assert.Contains("base | C&C: Bandits at 12 o clock.", Host.Screen());
	}
}
