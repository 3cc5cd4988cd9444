using IxvaLia;
using Xunit;

/// The EZGUI upgrade shop (upgrade_scene), the ticket test screen and the FPS display, played in the host.
public class RemainingScreensTests
{
	// The shop slides in for 1.5 s before it takes input; rows start at y 260, 84 px apart; tabs at y 160. An open
	// row's Buy is at 520 (row + 65); the popups' Yes, No and OK below their middle.
	const string Ready = "wait 1.6", TabModes = "tap 245 160", TabBoosts = "tap 395 160", TabSP = "tap 545 160", Row1 = "tap 320 260",
		Buy1 = "tap 520 325", Buy2 = "tap 520 409", Yes = "tap 214 614", No = "tap 414 614", OK = "tap 314 614";

	static Play Shop(params string[] save)
	{
		Constants.initialShopCategory = Category.NONE;
		upgrade_ezgui_script.CurrentBuyDelegate = null;
		var play = new Play("upgrade_scene", 1, save);
		IABAndroid.init("key"); // as the main menu, which the shop is entered from, does on start
		return play;
	}

	[Fact]
	public void EachTabFillsTheListWithItsItems()
	{
		using (var play = Shop())
		{
			play.Do(Ready);
			Assert.Contains("text \"Tea Boost\"", play.Do("screen"));
			string modes = play.Do(TabModes, "screen");
			Assert.Contains("text \"Hardcore Mode\"", modes);
			Assert.Contains("text \"5,000 SP\"", modes);
			Assert.DoesNotContain("Tea Boost", modes);
			Assert.Contains("text \"25 Boost Pack\"", play.Do(TabBoosts, "screen"));
			string sp = play.Do(TabSP, "screen");
			Assert.Contains("text \"500,000 SP\"", sp);
			Assert.DoesNotContain("25 Boost Pack", sp);
			Assert.Equal(Category.SP, upgrade_ezgui_script.instance.CurrentCategory);
		}
	}

	[Fact]
	public void TabsIgnoreTapsUntilTheShopHasSlidIn()
	{
		using (var play = Shop())
		{
			Assert.Contains("button category2 245,120", play.Do("wait 1.4", "screen")); // still sliding down
			play.Do("tap 245 130");
			Assert.Equal(Category.UPGRADE, upgrade_ezgui_script.instance.CurrentCategory);
			play.Do(TabModes);
			Assert.Equal(Category.MODE, upgrade_ezgui_script.instance.CurrentCategory);
		}
	}

	[Fact]
	public void ShopOpensOnTheCategoryTheMenuAsked()
	{
		using (var play = Shop())
		{
			Constants.initialShopCategory = Category.SP; // as MenuMain's "Get SP" sets it
			play.Do(Ready);
			Assert.Contains("text \"500,000 SP\"", play.Do("screen"));
			Assert.True(upgrade_ezgui_script.instance.transform.FindChild("board").FindChild("category4").GetComponent<UIRadioBtn>().Value);
		}
	}

	[Fact]
	public void SelectingAnItemOpensItsTileAndDescriptionAndAgainClosesIt()
	{
		using (var play = Shop("TeaTier : 2"))
		{
			play.Do(Ready);
			string open = play.Do(Row1, "wait 0.3", "screen");
			Assert.Contains("Upgrade to Rank 3. Increases the duration and boost of the TEA.", open);
			Assert.Contains("button tile 320,303 560x66", open);
			Assert.Equal(ListItemType.TEA, upgrade_ezgui_script.instance.CurrentlySelectedItem);
			string other = play.Do("tap 320 380", "wait 0.3", "screen"); // the Leaf row, pushed down by the open tile
			Assert.DoesNotContain("Rank 3. Increases the duration and boost", other);
			Assert.Contains("Unlocks LEAF-A-CHUTE", other);
			Assert.Contains("button tile 320,278 560x22", other);
			string closed = play.Do("tap 320 344", "wait 0.3", "screen");
			Assert.DoesNotContain("LEAF-A-CHUTE", closed);
			Assert.Equal(ListItemType.NONE, upgrade_ezgui_script.instance.CurrentlySelectedItem);
		}
	}

	[Fact]
	public void MaxedUpgradeAndOwnedModeShowOwnedWithoutBuyButton()
	{
		using (var play = Shop("TeaTier : 4", "HardcoreOwned : 1"))
		{
			play.Do(Ready);
			string tea = play.Do(Row1, "wait 0.3", "screen");
			Assert.Contains("button tile 320,303 560x66", tea);
			Assert.Contains("text \"OWNED\" 500,260", tea);
			Assert.DoesNotContain("button buttonBuy 520,325", tea);
			string mode = play.Do(TabModes, Row1, "wait 0.3", "screen");
			Assert.Contains("text \"OWNED\" 500,260", mode);
			Assert.DoesNotContain("button buttonBuy 520,325", mode);
		}
	}

	[Fact]
	public void BuyingAnUpgradeAsksToConfirmNoBuysNothingYesAppliesAndSaves()
	{
		using (var play = Shop("spTotal : 50000", "LeafOwned : 1", "LeafTier : 1"))
		{
			play.Do(Ready, "tap 320 344", "wait 0.3");
			string asked = play.Do(Buy2, "wait 0.1", "screen");
			Assert.Contains("text \"Cost: 15,000 SP\"", asked);
			Assert.Contains("text \"SP: 50000\"", asked);
			string no = play.Do(No, "wait 0.1", "screen");
			Assert.DoesNotContain("Cost:", no);
			Assert.Contains("text \"SP: 50000\"", no);
			Assert.DoesNotContain("LeafTier : 2", play.SaveText);
			string done = play.Do(Buy2, "wait 0.1", Yes, "wait 0.1", "screen");
			Assert.DoesNotContain("Cost:", done);
			Assert.Contains("text \"SP: 35000\"", done);
			Assert.Contains("Upgrade to Rank 3. Increases the duration further.", done);
			Assert.Contains("spTotal : 35000", play.SaveText);
			Assert.Contains("LeafTier : 2", play.SaveText);
			Assert.Equal(UnityEngine.Color.white, upgrade_ezgui_script.instance.transform.FindChild("ScrollList").GetChild(1).FindChild("tier2").GetComponent<UIButton>().Color);
		}
	}

	[Fact]
	public void BuyingAModeOrBoostAppliesIt()
	{
		using (var play = Shop("spTotal : 40000", "boostsOwned : 5"))
		{
			play.Do(Ready, TabModes, "tap 320 428", "wait 0.3", "tap 520 493", "wait 0.1", Yes); // Match
			play.Do(TabBoosts, "tap 320 344", "wait 0.3", Buy2, "wait 0.1", Yes); // 10 boosts
			Assert.Contains("text \"x15\"", play.Do("wait 0.1", "screen"));
			Assert.Contains("MatchOwned : 1", play.SaveText);
			Assert.Contains("boostsOwned : 15", play.SaveText);
			Assert.Contains("spTotal : 10000", play.SaveText);
		}
	}

	[Fact]
	public void BuyingWithTooFewSPShowsThePopupWhichBlocksTheShopUntilOK()
	{
		using (var play = Shop("spTotal : 14999"))
		{
			play.Do(Ready, Row1, "wait 0.3", Buy1);
			Assert.Null(upgrade_ezgui_script.CurrentBuyDelegate);
			Assert.Contains("text \"Not enough SP.\"", play.Do("wait 0.1", "screen"));
			play.Do(TabModes);
			Assert.Equal(Category.UPGRADE, upgrade_ezgui_script.instance.CurrentCategory);
			Assert.DoesNotContain("TeaTier", play.SaveText); // not saved: the file is as the test wrote it
			Assert.DoesNotContain("Not enough SP.", play.Do(OK, "wait 0.1", "screen"));
			play.Do(TabModes);
			Assert.Equal(Category.MODE, upgrade_ezgui_script.instance.CurrentCategory);
		}
	}

	[Fact]
	public void SPPackGoesToTheStoreWhichAnswersUnpaidAndTheFailurePopupShows()
	{
		using (var play = Shop("spTotal : 100"))
		{
			play.Do(Ready, TabSP, Row1, "wait 0.3");
			string asked = play.Do(Buy1, "wait 0.1", "screen");
			Assert.Contains("Google Play billing: purchase com.dravotia.vsu.sp25000, not paid", asked);
			Assert.Contains("text \"Connecting...\"", asked);
			string answer = play.Do("wait 1", "screen");
			Assert.DoesNotContain("Connecting...", answer);
			Assert.Contains("text \"Purchase failed.\"", answer);
			Assert.Contains("text \"SP: 100\"", answer);
			Assert.Equal(100, AccountManager.spTotal);
			Assert.DoesNotContain("Purchase failed.", play.Do(OK, "wait 0.1", "screen"));
		}
	}

	[Fact]
	public void PaidSPPackIsCreditedAndSaved()
	{
		using (var play = Shop("spTotal : 100"))
		{
			play.Do(Ready, TabSP, "tap 320 344", "wait 0.3"); // 60,000 SP
			IABAndroid.TestAnswersPaid = true;
			try { play.Do(Buy2); }
			finally { IABAndroid.TestAnswersPaid = false; }
			string answer = play.Do("wait 1.1", "screen");
			Assert.Contains("text \"Purchase successful!\"", answer);
			Assert.Contains("text \"SP: 60100\"", answer);
			Assert.Contains("spTotal : 60100", play.SaveText);
		}
	}

	[Fact]
	public void BackSlidesOutThenLoadsTheMainMenu()
	{
		using (var play = Shop())
		{
			Constants.initialShopCategory = Category.BOOST;
			Assert.DoesNotContain("Loaded scene", play.Do(Ready, "tap 80 900", "wait 0.5"));
			Assert.Contains("Loaded scene mainMenu_Scene", play.Do("wait 1"));
			Assert.Equal(Category.NONE, Constants.initialShopCategory);
			Assert.Null(IABAndroidManager.shopMenu);
		}
	}

	[Fact]
	public void TicketScreenSwapsTheChestForThePointsPictureWhenItIsHeld()
	{
		using (var play = new Play("menuTest_scene", 1))
		{
			string start = play.Do("wait 0.1", "screen");
			Assert.Contains("gui scratch_it_ticket 0,0 640x960", start);
			Assert.Contains("gui scratch_it_chest 100,150 200x250", start);
			Assert.Contains("gui scratch_it_chest", play.Do("tap 50 300", "screen"));
			Assert.Contains("gui scratch_it_2500pts 100,150 200x250", play.Do("tap 200 300", "screen"));
		}
	}

	[Fact]
	public void FpsDisplayShowsFramesPerSecondEachSecond()
	{
		using (var play = new Play("fps_scene", 1))
		{
			Assert.Contains("text \"50.0\" 320,480", play.Do("wait 1.1", "screen"));
		}
	}
}
