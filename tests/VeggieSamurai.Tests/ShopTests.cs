using System.IO;
using System.Text.RegularExpressions;
using IxvaLia;
using Xunit;

/// The costume shop (store_scene), MenuUpgrade's upgrade shop (menuUpgrade_scene) and the SP packs (getsp_scene).
public class ShopTests
{
	// Costume shop: tabs, the list's three visible icons, Buy, popup Yes/No, Back, Get SP.
	const string WeaponTab = "tap 160 208", HeadTab = "tap 290 208", SuitTab = "tap 480 208";
	static readonly string[] Icon = { "tap 190 430", "tap 190 580", "tap 190 730" };
	const string Buy = "tap 190 925", Yes = "tap 400 665", No = "tap 230 665", Back = "tap 50 925";
	const string ScrollDown = "drag 190 780 190 380 0.5", ScrollRows = "drag 300 780 300 380 0.5";

	/// What the Samurai wears, as `screen` shows it (suit hat weapon).
	static string Worn(Play play) => Regex.Match(play.Do("screen"), @"object Samurai \S+ (.*)").Groups[1].Value.Trim();

	[Fact]
	public void CostumeShopPreviewsBuysAndEquipsTheTappedItemWhichStaysWornAfterARestart()
	{
		string[] save;
		using (var play = new Play("store_scene", 1, "spTotal : 1500", "Weapon.Katana : 1"))
		{
			play.Do("wait 2", WeaponTab, "wait 0.5", "drag 190 580 190 730 0.5");
			Assert.Equal("Torso FlatTopKnot Katana", Worn(play)); // a drag that ends on an icon picks nothing
			string[] weapons = { "Katana", "Usugama", "GreenSpear" };
			for (int i = 0; i < 3; i++)
			{
				play.Do(Icon[i]);
				Assert.Equal("Torso FlatTopKnot " + weapons[i], Worn(play));
			}
			play.Do(HeadTab, "wait 0.5", Icon[2]);
			Assert.Equal("Torso SpikeyTopKnot GreenSpear", Worn(play));
			play.Do(SuitTab, "wait 0.5", Icon[1]);
			Assert.Equal("BlueRobe SpikeyTopKnot GreenSpear", Worn(play));

			play.Do(WeaponTab, "wait 0.5", Icon[1], Buy, "wait 0.5");
			Assert.Contains("COST:   1000", play.Do("screen"));
			var shown = play.Do(Yes, "wait 0.5", "screen");
			Assert.Contains("text \"owned\" 112,598", shown);
			Assert.Contains("spTotal : 500", play.SaveText);
			Assert.Contains("Weapon.Usugama : 1", play.SaveText);
			Assert.Contains("weaponEquipped : Usugama", play.SaveText);

			play.Do(Icon[0]); // owned: worn at once, and saved
			Assert.Contains("weaponEquipped : Katana", play.SaveText);
			Assert.Contains("Loaded scene mainmenu_scene", play.Do(Back, "wait 2"));
			Assert.Equal("Torso FlatTopKnot Katana", Worn(play)); // the previews that were not bought are gone
			save = File.ReadAllLines(play.SaveFile);
			Assert.All(save, line => Assert.Contains(" : ", line)); // each save replaces the file: nothing of a longer one is left
		}
		using (var play = new Play("mainMenu_scene", 1, save))
		{
			play.Do("wait 1");
			Assert.Equal("Torso FlatTopKnot Katana", Worn(play));
		}
	}

	[Fact]
	public void SwitchingTabAfterPreviewingAnUnownedItemHidesBuySoNothingElseIsBought()
	{
		using (var play = new Play("store_scene", 1, "spTotal : 5000"))
		{
			play.Do("wait 2", WeaponTab, "wait 0.5", Icon[1]);
			Assert.Contains("text \"Buy\"", play.Do("screen"));
			play.Do(HeadTab, "wait 0.5");
			Assert.DoesNotContain("text \"Buy\"", play.Do("screen"));
			Assert.DoesNotContain("COST", play.Do(Buy, "wait 0.5", "screen"));
			Assert.Equal("spTotal : 5000\n", play.SaveText);
		}
	}

	[Fact]
	public void BroccoliSuitTakesTheTopKnotAndAHatPutsTheTorsoBack()
	{
		using (var play = new Play("store_scene", 1, "hatEquipped : TattooKnot", "Hat.TattooKnot : 1", "Suit.BroccoliSuit : 1"))
		{
			play.Do("wait 2", SuitTab, "wait 0.5", ScrollDown, "wait 1", ScrollDown, "wait 1", "tap 190 690");
			Assert.Equal("BroccoliSuit FlatTopKnot Katana", Worn(play));
			Assert.Contains("suitEquipped : BroccoliSuit", play.SaveText);
			play.Do(HeadTab, "wait 0.5", Icon[1]);
			Assert.Equal("Torso TattooKnot Katana", Worn(play));
			Assert.Contains("hatEquipped : TattooKnot", play.SaveText);
			Assert.Contains("suitEquipped : Torso", play.SaveText);
		}
	}

	[Fact]
	public void CostumeShopWithoutEnoughSPOffersSPInTheUpgradeShopAndEscapeGoesBack()
	{
		Constants.initialShopCategory = Category.NONE;
		using (var play = new Play("store_scene", 1, "spTotal : 400"))
		{
			play.Do("wait 2", Icon[1], Buy, "wait 0.5");
			Assert.Contains("You   dont   have", play.Do("screen"));
			play.Do(No, "wait 0.5");
			Assert.DoesNotContain("You   dont   have", play.Do("screen"));
			Assert.Contains("Loaded scene upgrade_scene", play.Do(Buy, "wait 0.5", Yes, "wait 2"));
			Assert.Equal(Category.SP, Constants.initialShopCategory);
			Assert.Contains("Loaded scene mainMenu_Scene", play.Do("wait 0.5", "tap 80 900", "wait 2")); // the upgrade shop's Back
			Assert.Contains("Loaded scene store_scene", play.Do("tap 120 600", "wait 3"));
			Assert.Contains("Loaded scene upgrade_scene", play.Do("tap 518 335", "wait 2"));
		}
	}

	// MenuUpgrade: the first row (Tea) is under the finger at the start.
	[Fact]
	public void UpgradeShopBuysATierTakesTheSPAndSaves()
	{
		using (var play = new Play("menuUpgrade_scene", 1, "spTotal : 20000"))
		{
			play.Do("wait 2", "tap 300 400", Buy, "wait 0.5");
			Assert.Contains("TEA   BOOST", play.Do("screen"));
			var shown = play.Do(Yes, "wait 0.5", "screen");
			Assert.Contains("text \"upgrade   to   level   3\"", shown);
			Assert.Contains("TeaTier : 2", play.SaveText);
			Assert.Contains("spTotal : 5000", play.SaveText);
			Assert.Contains("Loaded scene mainmenu_scene", play.Do(Back, "wait 2"));
		}
	}

	[Fact]
	public void UpgradeShopFillsBoostsTo99ForPartOfThePriceAndModesBecomeOwned()
	{
		using (var play = new Play("menuUpgrade_scene", 1, "spTotal : 60000", "boostsOwned : 95"))
		{
			play.Do("wait 2", ScrollRows, "wait 1", ScrollRows, "wait 1");
			Assert.Contains("text \"10   Boost Pack\" 176,486", play.Do("screen"));
			var shown = play.Do("tap 300 500", Buy, "wait 0.5", Yes, "wait 0.5", "tap 300 500", "screen");
			Assert.Contains("text \"x 99\"", shown);
			Assert.DoesNotContain("text \"Buy\"", shown);
			Assert.Contains("spTotal : 50000", play.SaveText);
			Assert.Contains("boostsOwned : 99", play.SaveText);

			play.Do(ScrollRows, "wait 1", ScrollRows, "wait 1");
			Assert.Contains("text \"Match Mode\" 194,593", play.Do("screen"));
			shown = play.Do("tap 300 610", Buy, "wait 0.5", Yes, "wait 0.5", "screen");
			Assert.Contains("text \"OWNED\"", shown);
			Assert.Contains("MatchOwned : 1", play.SaveText);
			Assert.Contains("spTotal : 45000", play.SaveText);
		}
	}

	[Fact]
	public void UpgradeShopSendsForSPOnlyWhileBillingIsSupported()
	{
		using (var play = new Play("menuUpgrade_scene", 1))
		{
			play.Do("wait 2");
			Constants.BillingSupported = false; // the store said billing is not supported
			Assert.Contains("Cannot   connect", play.Do("tap 518 265", "wait 0.5", "screen"));
			Assert.DoesNotContain("Cannot", play.Do(No, "wait 0.5", "screen"));
			Assert.Contains("Loaded scene mainmenu_scene", play.Do("key Escape", "wait 2"));
		}
		using (var play = new Play("menuUpgrade_scene", 1))
		{
			play.Do("wait 2", "tap 300 400", Buy, "wait 0.5");
			Assert.Contains("You   dont   have", play.Do("screen"));
			Assert.Contains("Loaded scene getsp_scene", play.Do(Yes, "wait 2"));
		}
	}

	/// Through MenuUpgrade's Get SP.
	static Play GetSP()
	{
		var play = new Play("menuUpgrade_scene", 1, "spTotal : 100");
		play.Do("wait 2", "tap 518 265", "wait 3");
		return play;
	}

	[Fact]
	public void UnpaidSPPackShowsTheStoresAnswerAndAddsNothing()
	{
		using (var play = GetSP())
		{
			var shown = play.Do("screen");
			Assert.Contains("text \"25,000 SP\"", shown);
			Assert.Contains("text \"60,000 SP\"", shown);
			Assert.DoesNotContain("Loading", shown); // the loading caption waits off screen
			Assert.Contains("Google Play billing: purchase com.dravotia.vsu.sp60000, not paid", play.Do(Icon[1], Buy));
			Assert.Contains("Accessing   Store...", play.Do("screen"));
			shown = play.Do("wait 1", "screen");
			Assert.Contains("to   store   at   this", shown);
			Assert.Contains("text \"SP: 100\"", shown);
			Assert.DoesNotContain("Accessing", play.Do(No, "wait 0.5", "screen"));
			Assert.Equal("spTotal : 100\n", play.SaveText);
			Assert.Contains("Loaded scene mainmenu_scene", play.Do("key Escape", "wait 2"));
		}
	}

	[Fact]
	public void PaidSPPackAddsItsSPAndSaves()
	{
		using (var play = GetSP())
		{
			IABAndroid.TestAnswersPaid = true;
			try { play.Do(ScrollRows, "wait 1", Icon[2], Buy, "wait 1.5"); }
			finally { IABAndroid.TestAnswersPaid = false; }
			Assert.Contains("Google Play billing: purchase com.dravotia.vsu.sp500000, paid", play.Printed);
			var shown = play.Do("screen");
			Assert.Contains("your   purchase.", shown);
			Assert.Contains("spTotal : 500100", play.SaveText);
			Assert.Contains("Loaded scene mainmenu_scene", play.Do(No, "wait 0.5", Back, "wait 2"));
		}
	}
}
