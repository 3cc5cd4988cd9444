using System.Linq;
using IxvaLia;
using UnityEngine;
using Xunit;

/// The main menu (MenuMain in mainMenu_scene), tapped as a player taps it. Taps are top-left screen pixels.
public class MainMenuTests
{
	const string Play = "tap 120 370", Gamecenter = "tap 120 480", Store = "tap 120 600", Upgrade = "tap 120 716", GetSP = "tap 518 352",
		Help = "tap 53 865", Music = "tap 128 865", Sound = "tap 203 865", Info = "tap 277 865", MoreGames = "tap 599 865";
	const string Samurai = "tap 120 114", Hardcore = "tap 120 234", Precision = "tap 120 354", Match = "tap 120 470", Harmony = "tap 120 586",
		Practice = "tap 120 702", ModePlay = "tap 310 876", Leaderboard = "tap 525 876", Back = "tap 53 927", Yes = "tap 400 666", No = "tap 236 666";

	/// A save file: the SP first (its line also sets pTimesStartedGame), then every flag the menu reads, then the test's own lines.
	static string[] Save(int sp, params string[] lines) =>
		new[] { "spTotal : " + sp, "PlayMusic : 1", "PlaySound : 1", "MatchOwned : 0", "PrecisionOwned : 0", "HarmonyOwned : 0",
			"HardcoreOwned : 0", "boostsOwned : 2", "pTimesStartedGame : 0", "pTimesSeenMainMenu : 0" }.Concat(lines).ToArray();

	static global::Play Menu(int sp, params string[] lines)
	{
		var play = new global::Play("mainMenu_scene", 1, Save(sp, lines));
		play.Do("wait 2");
		return play;
	}

	static AudioSource MusicSource => GameObject.Find("MenuMusicSource").GetComponent<AudioSource>();

	[Fact]
	public void StartShowsTheSavedAccountAndKeepsOneMusicSource()
	{
		using (var play = Menu(12345, "PlayMusic : 0", "PlaySound : 0", "pTimesSeenMainMenu : 4"))
		{
			var screen = play.Do("screen");
			Assert.Contains("sprite Menu/TitleMenu 0,0 640x320 uv 0,638", screen);
			Assert.Contains("sprite Menu/TitleMenu 96,833 64x64 uv 936,836", screen);  // music icon: off frame
			Assert.Contains("sprite Menu/TitleMenu 171,833 64x64 uv 936,746", screen); // sound icon: off frame
			Assert.Contains("text \"Get SP\"", screen);
			Assert.Equal(5, AccountManager.pTimesSeenMainMenu);
			Assert.True(MusicSource.isPlaying && MusicSource.mute);
			Assert.Contains("text \"SP:   12345\"", play.Do(Play, "wait 1", "screen"));

			play.Do(Back, "wait 1", Store, "wait 1.5", Back, "wait 2");
			Assert.Contains("Loaded scene mainmenu_scene", play.Printed);
			Assert.Single(Engine.Objects, g => g.name == "MenuMusicSource");
			Assert.Equal(6, AccountManager.pTimesSeenMainMenu);
		}
		using (var play = Menu(12345, "pTimesStartedGame :")) // a cut-off line: the account starts afresh
			Assert.Contains("text \"SP:   0\"", play.Do(Play, "wait 1", "screen"));
	}

	[Fact]
	public void PlaySlidesTheButtonsOutAndTheSamuraiModeIn()
	{
		using (var play = Menu(0, "pHighestPointsSamurai : 777"))
		{
			var screen = play.Do(Play, "wait 1", "screen");
			Assert.DoesNotContain("Get SP", screen);
			Assert.DoesNotContain("uv 0,638", screen); // the title
			Assert.Contains("text \"Samurai   Mode\"", screen);
			Assert.Contains("text \"-   Slice   veggies   to\"", screen);
			Assert.Contains("text \"Highscore:  777\"", screen);
			Assert.Contains("sprite scratch_it_mat 21,54 213x120", screen); // the selector on Samurai
			Assert.Equal(GameMode.Samurai, Constants.CurrentGameMode);
		}
	}

	[Fact]
	public void EachModeButtonShowsItsTitleAndHighscoreOrCost()
	{
		using (var play = Menu(0, "MatchOwned : 1", "pHighestPointsMatch : 321"))
		{
			var screen = play.Do(Play, "wait 1", "screen");
			foreach (var y in new[] { 174, 294, 534 }) Assert.Contains($"sprite Menu/LargeBannerMat 20,{y} 64x64", screen); // locks
			Assert.DoesNotContain("sprite Menu/LargeBannerMat 20,414 64x64", screen); // Match is owned

			foreach (var (tap, title, last) in new[] { (Match, "Match   Mode", "Highscore:  321"), (Precision, "Precision   Mode", "Cost:  10000 SP"),
				(Harmony, "Harmony   Mode", "Cost:  10000 SP"), (Hardcore, "Hardcore   Mode", "Cost:  10000 SP") })
			{
				screen = play.Do(tap, "screen");
				Assert.Contains($"text \"{title}\"", screen);
				Assert.Contains($"text \"{last}\"", screen);
				Assert.Contains("sprite Menu/LargeBannerMat 425,816", screen); // leaderboard button
			}
			Assert.Contains("sprite Menu/LargeBannerMat 205,816 213x120 uv 712,826", screen); // Buy frame on a locked mode

			screen = play.Do(Practice, "screen");
			Assert.Contains("text \"Free   Play   Mode\"", screen);
			Assert.DoesNotContain("Highscore", screen);
			Assert.DoesNotContain("425,816", screen);
			Assert.Contains("sprite Menu/TitleMenu 205,816 213x120 uv 0,0", screen); // Play frame
			Assert.Equal(GameMode.FreePlay, Constants.CurrentGameMode);
		}
	}

	[Fact]
	public void SecondTapOnAnOwnedModeLoadsTheGameInThatMode()
	{
		using (var play = Menu(0, "HarmonyOwned : 1"))
		{
			var screen = play.Do(Play, "wait 1", Harmony, Harmony, "wait 0.5", "screen");
			Assert.Contains("sprite bannerMat", screen);
			Assert.Contains("text \"Loading...\"", screen);
			play.Do("wait 1");
			Assert.Contains("Loaded scene prototype_scene", play.Printed);
			Assert.Equal(GameMode.Harmony, Constants.CurrentGameMode);
		}
	}

	[Fact]
	public void ModePlayButtonCountsTheStartAndLoadsTheGame()
	{
		using (var play = Menu(0))
		{
			play.Do(Play, "wait 1", ModePlay, "wait 1.5");
			Assert.Contains("Loaded scene prototype_scene", play.Printed);
			Assert.Equal(1, AccountManager.pTimesStartedGame);
			Assert.Equal(GameMode.Samurai, Constants.CurrentGameMode);
		}
	}

	[Fact]
	public void UnlockingMatchTakes5000SPAndSaves()
	{
		using (var play = Menu(12345))
		{
			var screen = play.Do(Play, "wait 1", Match, Match, "screen");
			Assert.Contains("text \"Match   mode?\"", screen);
			Assert.Contains("text \"COST:   5000 SP\"", screen);
			screen = play.Do(Yes, "screen");
			Assert.Contains("text \"SP:   7345\"", screen);
			Assert.DoesNotContain("mode?", screen);
			Assert.DoesNotContain("sprite Menu/LargeBannerMat 20,414 64x64", screen); // its lock is gone
			Assert.Contains("sprite Menu/gameModeMat 21,410", screen);
			Assert.Contains("spTotal : 7345", play.SaveText);
			Assert.Contains("MatchOwned : 1", play.SaveText);
		}
	}

	[Fact]
	public void UnlockingOtherModesTakesModeCostAndNoDeclines()
	{
		using (var play = Menu(15000))
		{
			play.Do(Play, "wait 1", Precision, Precision);
			var screen = play.Do(No, "screen");
			Assert.DoesNotContain("mode?", screen);
			Assert.False(AccountManager.PrecisionOwned);
			Assert.Equal(15000, AccountManager.spTotal);

			screen = play.Do(Hardcore, ModePlay, "screen"); // the Buy button opens the same popup
			Assert.Contains("text \"Hardcore   mode?\"", screen);
			play.Do(Yes);
			Assert.True(AccountManager.HardcoreOwned);
			Assert.Contains("spTotal : " + (15000 - Constants.ModeCost), play.SaveText);
			Assert.Contains("HardcoreOwned : 1", play.SaveText);
		}
	}

	[Fact]
	public void WithoutEnoughSPTheCantBuyPopupLeadsToTheSPShop()
	{
		using (var play = Menu(4999))
		{
			Constants.initialShopCategory = Category.NONE;
			var screen = play.Do(Play, "wait 1", Match, Match, "screen");
			Assert.Contains("text \"You   dont   have\"", screen);
			Assert.Contains("text \"buy   SP?\"", screen);
			play.Do(Yes, "wait 1.5");
			Assert.Contains("Loaded scene upgrade_scene", play.Printed);
			Assert.Equal(Category.SP, Constants.initialShopCategory);
			Assert.False(AccountManager.MatchOwned);
		}
	}

	[Fact]
	public void EveryTenthStartWithoutBoostsOffersThem()
	{
		using (var play = Menu(0, "pTimesStartedGame : 9", "boostsOwned : 0"))
		{
			var screen = play.Do(Play, "wait 1", ModePlay, "wait 1.5", "screen");
			Assert.Contains("text \"You're   out   of\"", screen);
			Assert.DoesNotContain("Loaded scene", play.Printed);
			play.Do(Yes, "wait 0.5");
			Assert.Contains("Loaded scene upgrade_scene", play.Printed);
		}
		using (var play = Menu(0, "pTimesStartedGame : 9", "boostsOwned : 1"))
		{
			play.Do(Play, "wait 1", ModePlay, "wait 1.5");
			Assert.Contains("Loaded scene prototype_scene", play.Printed);
		}
	}

	[Fact]
	public void BoostOfferNoStaysOnTheMenu()
	{
		using (var play = Menu(0, "pTimesStartedGame : 19", "boostsOwned : 0"))
		{
			var screen = play.Do(Play, "wait 1", ModePlay, No, "wait 1.5", "screen");
			Assert.DoesNotContain("Loaded scene", play.Printed);
			Assert.DoesNotContain("boosts.", screen);
			Assert.Contains("text \"Samurai   Mode\"", screen);
		}
	}

	[Fact]
	public void LeaderboardAndGamecenterOpenOpenFeint()
	{
		using (var play = Menu(0))
		{
			Assert.Contains("OpenFeint: achievements dashboard", play.Do(Gamecenter));
			Assert.Contains("leaderboard 921247", play.Do(Play, "wait 1", Leaderboard));
			foreach (var (tap, id) in new[] { (Match, "921267"), (Harmony, "921257"), (Hardcore, "921287"), (Precision, "921277") })
				Assert.Contains("OpenFeint: dashboard for leaderboard " + id, play.Do(tap, Leaderboard));
			Assert.DoesNotContain("OpenFeint", play.Do(Practice, Leaderboard)); // no board for Free Play
		}
	}

	[Theory]
	[InlineData(Store, "Loaded scene store_scene")]
	[InlineData(Upgrade, "Loaded scene upgrade_scene")]
	[InlineData(Help, "Level 'tutorial_scene' (-1) couldn't be loaded")]
	[InlineData(Info, "Level 'credits_scene' (-1) couldn't be loaded")]
	public void MenuButtonsAskForTheirScenes(string tap, string printed)
	{
		using (var play = Menu(0))
		{
			Constants.initialShopCategory = Category.NONE;
			var screen = play.Do(tap, "wait 0.5", "screen");
			Assert.Contains("text \"Loading...\"", screen);
			Assert.Contains(printed, play.Do("wait 1"));
			Assert.Equal(printed.Contains("upgrade_scene") ? Category.UPGRADE : Category.NONE, Constants.initialShopCategory); // the upgrade shop opens on its first tab
		}
	}

	[Fact]
	public void GetSPOpensTheUpgradeShopOnSP()
	{
		using (var play = Menu(0))
		{
			Constants.initialShopCategory = Category.NONE;
			play.Do(GetSP, "wait 1.5");
			Assert.Contains("Loaded scene upgrade_scene", play.Printed);
			Assert.Equal(Category.SP, Constants.initialShopCategory);
		}
	}

	[Fact]
	public void MusicAndSoundTogglesSwapTheirIcons()
	{
		using (var play = Menu(0))
		{
			Assert.False(MusicSource.mute);
			var screen = play.Do(Music, Sound, "screen");
			Assert.Contains("sprite Menu/TitleMenu 96,833 64x64 uv 936,836", screen);
			Assert.Contains("sprite Menu/TitleMenu 171,833 64x64 uv 936,746", screen);
			Assert.True(MusicSource.mute);
			Assert.False(Constants.PlaySound);
			screen = play.Do(Music, "screen");
			Assert.Contains("sprite Menu/TitleMenu 96,833 64x64 uv 850,836", screen);
			Assert.False(MusicSource.mute);
		}
	}

	[Fact]
	public void MoreGamesSavesAndOpensTheMarket()
	{
		using (var play = Menu(0))
		{
			Assert.Contains("OpenURL market://search?q=pub:\"Example Games Studio\"", play.Do(MoreGames));
			Assert.Contains("pTimesSeenMainMenu : 1", play.SaveText);
		}
	}

	[Fact]
	public void BackReturnsEscapeQuitsAndADragTurnsTheSamurai()
	{
		using (var play = Menu(0))
		{
			var samurai = GameObject.Find("Samurai").transform;
			float yaw = samurai.eulerAngles.y;
			play.Do("drag 400 600 600 600 0.5");
			Assert.NotEqual(yaw, samurai.eulerAngles.y);

			var screen = play.Do(Play, "wait 1", Back, "wait 1", "screen");
			Assert.Contains("text \"Get SP\"", screen);
			Assert.DoesNotContain("Samurai   Mode", screen);
			play.Do("key Escape");
			Assert.True(play.Session.Ended);
		}
	}

	[Fact]
	public void APopupBlocksTheButtonsBehindIt()
	{
		using (var play = Menu(0))
		{
			var screen = play.Do(Play, "wait 1", Match, Match, Back, Samurai, "wait 1", "screen");
			Assert.Contains("text \"You   dont   have\"", screen);
			Assert.Contains("text \"Match   Mode\"", screen);
			Assert.Equal(GameMode.Match, Constants.CurrentGameMode);
		}
	}
}
