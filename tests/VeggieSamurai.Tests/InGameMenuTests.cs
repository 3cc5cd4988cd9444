using System.Linq;
using System.Text.RegularExpressions;
using IxvaLia;
using UnityEngine;
using Xunit;

/// The menus a run opens (MenuPause, MenuDeath and its posts, the scratch card MenuChance), from a run started at the main menu.
public class InGameMenuTests
{
	const string Samurai = "tap 120 114", Hardcore = "tap 120 234", Harmony = "tap 120 586",
		PauseButton = "tap 30 928", Return = "tap 200 625", PauseMainMenu = "tap 437 625", Music = "tap 192 817", Sound = "tap 459 817",
		Retry = "tap 149 700", MainMenu = "tap 320 700", Leaderboard = "tap 491 700", Unlock = "tap 322 802",
		Twitter = "tap 213 144", Facebook = "tap 426 144", Yes = "tap 400 666", No = "tap 236 666", Stop = "tap 352 900";

	/// A run of the mode, past its intro.
	static Play Run(int seed, string mode, params string[] save)
	{
		var play = new Play("mainMenu_scene", seed, new[] { "spTotal : 100", "PlayMusic : 1", "PlaySound : 1", "HarmonyOwned : 1" }.Concat(save).ToArray());
		play.Do("wait 2", "tap 120 370", "wait 1", mode, "wait 0.2", "tap 310 876", "wait 5");
		return play;
	}

	/// Slices the lowest veggie on screen: the climb starts.
	static void Slice(Play play)
	{
		var v = Regex.Matches(play.Do("screen"), @"object \w+WholePrefab (\d+),(\d+)").OrderByDescending(m => int.Parse(m.Groups[2].Value)).First();
		int x = int.Parse(v.Groups[1].Value), y = int.Parse(v.Groups[2].Value);
		play.Do($"drag {x - 60} {y} {x + 60} {y} 0.2");
	}

	/// Slices a veggie, then the Samurai falls until a menu opens; returns the screen.
	static string Fall(Play play)
	{
		Slice(play);
		for (int i = 0; i < 100 && !Engine.Objects.Any(g => g.GetComponent<MenuChance>() != null || g.GetComponent<MenuDeath>() != null); i++) play.Do("wait 0.2");
		return play.Do("wait 0.5", "screen");
	}

	/// A scratch-it reached by the Samurai (placed where it stands: a run cannot climb to the ones the level places yet), then a fall.
	static string Card(Play play)
	{
		ItemManager.SpawnItem(ItemType.chance, Constants.Player.transform.position, Quaternion.identity);
		Assert.Contains("sprite PUIconsMat 352,90 64x64", play.Do("wait 0.1", "screen")); // the token on the HUD
		return Fall(play);
	}

	/// The tap on the centre of the first card cell showing the frame (revive 319,614, poison 0,755, SP 159,614).
	static string Cell(string screen, string uv)
	{
		var m = Regex.Match(screen, @"sprite scratch_it_mat (\d+),(\d+) 128x128 uv " + uv + " ");
		Assert.True(m.Success, "no cell " + uv + " on the card");
		return $"tap {int.Parse(m.Groups[1].Value) + 64} {int.Parse(m.Groups[2].Value) + 58}";
	}

	static bool Shown<T>() where T : Component => Engine.Objects.Any(g => g.GetComponent<T>() != null);

	[Fact]
	public void PauseHoldsTheRunAndReturnCountsDownThenItGoesOn()
	{
		using (var play = Run(0, Samurai))
		{
			Slice(play);
			var screen = play.Do("wait 0.3", PauseButton, "screen");
			Assert.Contains("text \"PAUSED\"", screen);
			Assert.Contains("sprite Menu/TitleMenu 97,565 213x120 uv 636,153", screen); // Return
			Vector3 at = Constants.Player.transform.position;
			play.Do("wait 1");
			Assert.Equal(at, Constants.Player.transform.position);
			screen = play.Do(Return, "wait 0.5", "screen");
			Assert.Contains("text \"READY\"", screen);
			Assert.DoesNotContain("PAUSED", screen);
			Assert.Equal(at, Constants.Player.transform.position);
			play.Do("wait 3.2");
			Assert.False(Constants.Paused);
			Assert.NotEqual(at, Constants.Player.transform.position);

			Assert.Contains("PAUSED", play.Do("key Escape", "screen")); // the phone's back key pauses and returns too
			Assert.DoesNotContain("PAUSED", play.Do("key Escape", "screen"));
			play.Do("wait 4");
			for (int i = 0; i < 4; i++) { Engine.PressKey(KeyCode.Escape); Engine.Frame(); } // held down, it pauses once
			Assert.Contains("PAUSED", play.Do("screen"));
		}
	}

	[Fact]
	public void PauseTogglesSwapTheirIconsAndMuteTheSourcesAndMainMenuLeaves()
	{
		using (var play = Run(0, Samurai))
		{
			var screen = play.Do("key Escape", Music, Sound, "screen");
			Assert.Contains("sprite Menu/TitleMenu 160,785 64x64 uv 936,836", screen); // music: the off frame
			Assert.Contains("sprite Menu/TitleMenu 427,785 64x64 uv 936,746", screen); // sound: the off frame
			Assert.True(Constants.MusicSource.mute && Constants.SFXSource.mute && Constants.SFXCutSource.mute);
			screen = play.Do(Music, "screen");
			Assert.Contains("sprite Menu/TitleMenu 160,785 64x64 uv 850,836", screen);
			Assert.False(Constants.MusicSource.mute);
			Assert.True(Constants.SFXSource.mute);
			Assert.Contains("sprite Menu/TitleMenu 427,785 64x64 uv 850,746", play.Do(Sound, "screen"));
			Assert.False(Constants.SFXSource.mute);
			Assert.Contains("Loaded scene mainMenu_scene", play.Do(PauseMainMenu, "wait 0.1"));
		}
	}

	[Fact]
	public void DeathMenuShowsTheResultsSavesThemAndLeadsOn()
	{
		using (var play = Run(0, Samurai, "pVeggiesSliced : 7", "pHighestPointsSamurai : 20"))
		{
			var screen = Fall(play);
			foreach (var t in new[] { "\"50\"", "\"height: ", "\"veggies: 1\"", "\"combo: 0\"", "\"chain: 0\"", "\"SP  earned:  10\"", "\"SP  balance:  110\"", "\"High Score: 50\"" })
				Assert.Contains("text " + t, screen);
			Assert.Contains("sprite gui_Mat 111,768 422x69", screen); // Unlock Powerups
			foreach (var line in new[] { "spTotal : 110", "pVeggiesSliced : 8", "pHighestPointsSamurai : 50" })
				Assert.Contains(line, play.SaveText);
			Assert.Contains("OpenFeint: dashboard for leaderboard 921247", play.Do(Leaderboard));
			Assert.Contains("Loaded scene upgrade_scene", play.Do(Unlock, "wait 0.1"));
		}
	}

	[Fact]
	public void DeathMenuFollowsTheModeAndRetriesIt()
	{
		using (var play = Run(0, Hardcore, "HardcoreOwned : 1", "TeaTier : 4", "LeafTier : 4", "WhirlwindTier : 4", "DragonTier : 4"))
		{
			PointManager.CurrentPoints = 30000; // not reached by play yet
			var screen = Fall(play);
			Assert.Contains("text \"SP  earned:  15\"", screen); // 3 x 5 in Hardcore
			Assert.Contains("text \"High Score: 30050\"", screen);
			Assert.DoesNotContain("sprite gui_Mat 111,768", screen); // every power-up at tier 4: no Unlock Powerups
			Assert.DoesNotContain("Loaded scene", play.Do(Unlock, "wait 0.1"));
			Assert.Contains("OpenFeint: dashboard for leaderboard 921287", play.Do(Leaderboard));
			Assert.Contains("Loaded scene prototype_scene", play.Do(Retry, "wait 0.1"));
			Assert.Equal(GameMode.Hardcore, Constants.CurrentGameMode);
		}
	}

	[Fact]
	public void FacebookSignsInPostsTheScoreAndShowsTheAnswer()
	{
		using (var play = Run(0, Samurai))
		{
			Fall(play);
			var screen = play.Do(Facebook, "screen");
			Assert.Contains("text \"post   your   score   to\"", screen);
			Assert.Contains("text \"Yes\"", screen);
			var printed = play.Do(Yes, "screen");
			Assert.Contains("Facebook: login dialog, signed in", printed);
			Assert.Contains("Facebook: post \"I just scored 50 points in Veggie Samurai: Uprising on Samurai mode!\"", printed);
			Assert.Contains("text \"Post successful.\"", printed);
			Assert.Contains("text \"Done\"", printed);
			Assert.DoesNotContain("Post successful.", play.Do(No, "screen")); // Done (the No button) closes

			printed = play.Do(Facebook, Yes, "screen"); // signed in now: it posts at once
			Assert.DoesNotContain("login dialog", printed);
			Assert.Contains("Facebook: post", printed);
			Assert.Contains("text \"Post successful.\"", printed);
			Assert.Contains("Loaded scene mainMenu_scene", play.Do(No, MainMenu, "wait 0.1"));
		}
	}

	[Fact]
	public void TwitterNoClosesAndYesSignsInAndTweets()
	{
		using (var play = Run(0, Samurai))
		{
			Fall(play);
			Assert.Contains("text \"tweet   your   score?\"", play.Do(Twitter, "screen"));
			var printed = play.Do(No, "screen");
			Assert.DoesNotContain("tweet   your", printed);
			Assert.DoesNotContain("Twitter:", printed);
			printed = play.Do(Twitter, Yes, "screen");
			Assert.Contains("Twitter: login dialog, signed in", printed);
			Assert.Contains("Twitter: tweet \"I just scored 50 points in Veggie Samurai: Uprising on Samurai mode!\"", printed);
			Assert.Contains("text \"Post success.\"", printed);
		}
	}

	[Fact]
	public void ReviveCellRelaunchesTheSamuraiAndTheRunGoesOn()
	{
		using (var play = Run(2, Samurai)) // seed 2 draws the revive card (Harmony has only the SP card)
		{
			var screen = Card(play);
			Assert.Contains("text \"REVIVED\"", play.Do(Cell(screen, "319,614"), "wait 2.5", "screen"));
			Assert.False(Shown<MenuChance>() || Constants.Player.Dead);
			Assert.Equal(1, PointManager.NumRevived);
			float y = Constants.Player.transform.position.y;
			play.Do("wait 0.5");
			Assert.True(Constants.Player.transform.position.y > y);
			Assert.False(Shown<MenuDeath>());
		}
	}

	[Fact]
	public void RevivePoisonEndsTheRun()
	{
		using (var play = Run(2, Samurai))
		{
			var screen = play.Do(Cell(Card(play), "0,755"), "wait 3", "screen");
			Assert.Contains("[camera MenuDeath/Camera", screen);
			Assert.DoesNotContain("REVIVED", screen);
			Assert.Equal(1, AccountManager.pScratchitsLostInARow);
		}
	}

	[Fact]
	public void SPCardStopBanksTheScratchedSP()
	{
		using (var play = Run(0, Harmony))
		{
			var screen = Card(play);
			Assert.Contains("sprite scratch_it_mat 18,107 604x747 uv 486,0 480x609", screen); // the SP card: Harmony has no revive card
			play.Do(Stop, "wait 1.5");
			Assert.True(Shown<MenuChance>()); // nothing scratched yet: Stop waits
			int sp = int.Parse(Regex.Match(play.Do(Cell(screen, "159,614"), "wait 1.2", "screen"), @"text ""(\d+)sp""").Groups[1].Value);
			play.Do(Stop);
			Assert.Contains("spTotal : " + (100 + sp), play.SaveText);
			screen = play.Do("wait 2.5", "screen");
			Assert.Contains($"text \"SP  earned:  10 + {sp} bonus\"", screen);
			Assert.Contains($"text \"SP  balance:  {110 + sp}\"", screen);
		}
	}

	[Fact]
	public void SPCardPoisonLosesTheScratchedSP()
	{
		using (var play = Run(0, Harmony))
		{
			var screen = Card(play);
			Assert.Contains("sp\"", play.Do(Cell(screen, "159,614"), "wait 1.2", "screen"));
			screen = play.Do(Cell(screen, "0,755"), "wait 4", "screen");
			Assert.Contains("text \"SP  earned:  10\"", screen);
			Assert.Contains("spTotal : 110", play.SaveText);
			Assert.Equal(1, AccountManager.pScratchitsLostInARow);
		}
	}
}
