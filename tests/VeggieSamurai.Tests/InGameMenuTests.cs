using System.Linq;
using System.Text.RegularExpressions;
using IxvaLia;
using UnityEngine;
using Xunit;

/// The menus a run opens (MenuPause, MenuDeath and its posts, the scratch card MenuChance), from a run started at the main menu.
public class InGameMenuTests
{
	const string Samurai = "tap 120 114", Match = "tap 120 470", Harmony = "tap 120 586",
		PauseButton = "tap 30 928", Return = "tap 200 625", PauseMainMenu = "tap 437 625", Music = "tap 192 817", Sound = "tap 459 817",
		Retry = "tap 149 700", MainMenu = "tap 320 700", Leaderboard = "tap 491 700", Unlock = "tap 322 802",
		Twitter = "tap 213 144", Facebook = "tap 426 144", Yes = "tap 400 666", No = "tap 236 666", Stop = "tap 352 900";

	/// A run of the mode, past its intro.
	static Play Run(int seed, string mode, params string[] save)
	{
		var play = new Play("mainMenu_scene", seed, new[] { "spTotal : 100", "PlayMusic : 1", "PlaySound : 1", "MatchOwned : 1", "HarmonyOwned : 1" }.Concat(save).ToArray());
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
		ItemManager.ScratchitActive = false; // a new process: no scratch-it of an earlier game is still out
		ItemManager.SpawnItem(ItemType.chance, Constants.Player.transform.position, Quaternion.identity);
		Assert.Contains("sprite PUIconsMat 352,90 64x64", play.Do("wait 0.1", "screen")); // the token on the HUD
		return Fall(play);
	}

	/// The tap on the centre of the first card cell showing the frame (revive 319,614, poison 0,755, SP 159,614).
	static string Cell(string screen, string uv)
	{
		var m = Regex.Match(screen, @"sprite scratch_it_mat (\d+),(\d+) 128x128 uv " + uv + " ");
		Assert.True(m.Success, "no cell " + uv);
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
			Assert.True(Constants.Paused);
		}
	}
}
