/*
 * Buys items in the Shop scene through Economy and clicks the confirm dialog. The tests check
 * credits, unlocks, drawn text and sounds, and check that the encrypted saved values persist and
 * fall back to zero when altered.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIn;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void EnoughCreditsBuyTheItem()
	{
		Play.Load("Shop");
		Assert.Equal(500, Economy.getCredits());
		Economy.buyItem("F22", "F22", 300, () => Economy.unlockAircraft("F22"));
		Host.Frame();
		Assert.Contains("Acquire F22 for 300 credits?", Host.Screen());
		Assert.True(Host.Click("ConfirmButton"));
		Host.Frame();
		Assert.Equal(200, Economy.getCredits());
		Assert.True(Economy.isAircraftAvailable("F22"));
		Assert.Contains("Success!\nEnjoy your new F22.", Host.Screen());
		Assert.Contains("ClickMetallic", Host.Sounds());
	}

	[Fact]
	public void TooFewCreditsOfferUnpaidPackagesAndClosingFails()
	{
		Play.Load("Shop");
		int failed = 0;
		Economy.buyItem("Level 3", "3", 2000, () => Economy.unlockLevel("3"), () => failed++);
		Host.Frame();
		// Starting with 500, a 2000 item is short by 1500.
		Assert.Contains("You need 1500 more credits for Level 3.", Host.Screen());
		Host.Click("ConfirmButton");
		Host.Frame();
		Assert.Contains("You need 1500 credits for your purchase", Host.Screen());
		// The package click is answered as unpaid, so credits stay at 500; only pressing Cancel
		// calls the failure callback, once.
		Host.Click("credits15000");
		Host.Click("PackagesCloseButton");
		Host.Frame();
		Assert.Equal(500, Economy.getCredits());
		Assert.DoesNotContain("[credits15000]", Host.Screen());
		Host.Press("Cancel");
		Host.Frame();
		Assert.Equal(1, failed);
		Assert.False(Economy.isLevelAvailable("3"));
		Assert.Empty(Host.Screen());
	}

	[Fact]
	public void SavedValuesAreEncryptedKeptAndDefaultWhenAltered()
	{
		Play.Load("Shop");
		// Asking for more credits than are held leaves 1, as asserted; SetDefaultInt then keeps
		// that value rather than resetting it to 500.
		Economy.consumeCredits(10000);
		Assert.Equal(1, Economy.getCredits());
		EncryptedPrefs.SetDefaultInt("credits", 500);
		Assert.Equal(1, Economy.getCredits());
		Economy.addCredits(1499);
		EncryptedPrefs.SetDefaultFloat("volume", 0.5f);
		EncryptedPrefs.SetDefaultFloat("volume", 0.9f);
		Assert.Equal(0.5f, EncryptedPrefs.GetFloat("volume"));
		Economy.disableAdsPermanently();

		// Assigning the same path again is relied on to reread the file, so the asserts below see
		// what was saved, not what is in memory.
		Host.PrefsFile = Host.PrefsFile;
		Assert.Equal(1500, Economy.getCredits());
		Assert.True(Economy.areAdsRemoved());
		var saved = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PrefsFile));
		Assert.DoesNotContain("1500", saved["stiderc"]);
		// Changing the first character of the saved credits makes them read 0, while the ads flag
		// kept under its own key is unharmed.
		saved["stiderc"] = "A" + saved["stiderc"].Substring(1);
		File.WriteAllText(Host.PrefsFile, JsonSerializer.Serialize(saved));
		Host.PrefsFile = Host.PrefsFile;
		Assert.Equal(0, Economy.getCredits());
		Assert.True(Economy.areAdsRemoved());
	}
}
