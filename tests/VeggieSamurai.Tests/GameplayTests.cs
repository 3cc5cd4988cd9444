using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using IxvaLia;
using UnityEngine;
using Xunit;

/// A run in prototype_scene, started from the main menu: the climb, each mode's rules, power-ups and hazards.
public class GameplayTests
{
	const string Samurai = "", Hardcore = "tap 120 234", Precision = "tap 120 354", Match = "tap 120 470", Harmony = "tap 120 586",
		Practice = "tap 120 702", BoostButton = "tap 576 896";

	/// A run of the mode (tapped on the game modes screen, then Play), past its intro.
	static Play Run(string mode, int seed, params string[] save)
	{
		var play = new Play("mainMenu_scene", seed, new[] { "MatchOwned : 1", "PrecisionOwned : 1", "HarmonyOwned : 1", "HardcoreOwned : 1" }.Concat(save).ToArray());
		play.Do("wait 2", "tap 120 370", "wait 1", mode, "wait 0.2", "tap 310 876", "wait 1");
		Assert.Contains("Loaded scene prototype_scene", play.Printed);
		play.Do("wait 4");
		return play;
	}

	static List<(string kind, float x, float y)> Veggies(string screen) =>
		Regex.Matches(screen, @"object (\w+)WholePrefab (\d+),(\d+)").Where(m => m.Groups[1].Value != "poison")
			.Select(m => (m.Groups[1].Value, float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value))).Where(v => v.Item3 > 40 && v.Item3 < 820).ToList();

	/// Swipes through the most veggies on one straight line (whose kinds, in swipe order, pass the test), as a player aims
	/// near the top of a climb; returns their kinds.
	static List<string> Swipe(Play play, Func<List<string>, bool> kinds = null)
	{
		for (float y = float.MaxValue, i = 0; i < 50 && Math.Abs(Camera.main.transform.position.y - y) > 0.5f; i++) // near the top of the climb, where the view holds still
		{
			y = Camera.main.transform.position.y;
			play.Do("wait 0.1");
		}
		var v = Veggies(play.Do("screen"));
		var lines = from a in v from b in v where b.y < a.y || (b.y == a.y && b.x >= a.x)
			let len = Math.Max(1f, (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y)))
			let ux = b == a ? 0 : (b.x - a.x) / len let uy = b == a ? -1 : (b.y - a.y) / len
			let hit = v.Select(p => (p.kind, along: (p.x - a.x) * ux + (p.y - a.y) * uy, off: Math.Abs((p.x - a.x) * uy - (p.y - a.y) * ux)))
				.Where(p => p.along > -20 && p.along < len + 20 && p.off < 30).OrderBy(p => p.along).Select(p => p.kind).ToList()
			where kinds == null || kinds(hit)
			orderby hit.Count descending, a.y descending
			select (a, ux, uy, len, hit);
		var l = lines.First();
		play.Do($"drag {l.a.x - l.ux * 30:F0} {l.a.y - l.uy * 30:F0} {l.a.x + l.ux * (l.len + 30):F0} {l.a.y + l.uy * (l.len + 30):F0} 0.3");
		return l.hit;
	}

	/// Runs until the dash is over; returns the speed it launched the Samurai up at.
	static float Launch(Play play)
	{
		for (int i = 0; i < 150 && Constants.Player.Dashing; i++) play.Do("wait 0.02");
		return Constants.Player.velocity.y;
	}

	/// Puts an item where the Samurai is, as when it flies into one the level placed, and lets a moment pass.
	static string Reach(Play play, ItemType type, float seconds = 0.1f)
	{
		ItemManager.SpawnItem(type, Constants.Player.transform.position, Quaternion.identity);
		return play.Do($"wait {seconds}", "screen");
	}

	static float Speed(float combo, float mult = 1) => 12.2f * Mathf.Pow(1.3f, combo) * mult;

	static string Score(string screen) => Regex.Match(screen, @"\[camera Points/Camera[^\[]*?text ""(\d+)"" 15,15").Groups[1].Value;

	static bool Shown<T>() where T : Component => Engine.Objects.Any(g => g.GetComponent<T>() != null);

	[Fact]
	public void ARunStartsWithReadySetGoAsTheCameraSweepsDownToVeggiesAboveTheSamurai()
	{
		using (var play = new Play("mainMenu_scene", 1))
		{
			play.Do("wait 2", "tap 120 370", "wait 1", "tap 310 876", "wait 1.5");
			var screen = play.Do("screen");
			Assert.Contains("text \"READY\"", screen);
			Assert.DoesNotContain("object Samurai", screen); // the camera starts high above
			Assert.Contains("text \"SET\"", play.Do("wait 1", "screen"));
			Assert.Contains("text \"GO!\"", play.Do("wait 1", "screen"));
			screen = play.Do("wait 0.6", "screen");
			int samurai = int.Parse(Regex.Match(screen, @"object Samurai \d+,(\d+)").Groups[1].Value);
			Assert.True(Veggies(screen).Count(v => v.y < samurai) >= 6);
		}
	}

	[Fact]
	public void ASwipeThroughThreeVeggiesDashesSlicesScoresTheComboAndLaunchesTheSamurai()
	{
		using (var play = Run(Samurai, 1))
		{
			Assert.Equal(3, Swipe(play).Count);
			var screen = play.Do("wait 1.2", "screen");
			Assert.Contains("text \"3   COMBO!\"", screen);
			Assert.Contains("text \"CHAIN   X1\"", screen);
			Assert.Equal("600", Score(screen)); // 3 slices of 50, then 50 x 3 x 3
			Assert.Equal(3, PointManager.VeggiesSliced);
			Assert.True(Constants.Player.velocity.y > 0 && Constants.Player.transform.position.y > 8);
			var halves = Engine.Objects.Where(g => g.name.Contains("_half") && g.transform.parent.position.x < 40).ToList(); // not parked in the pool
			Assert.Equal(6, halves.Count);
			Assert.All(halves, h => Assert.True(h.transform.position.y < h.transform.parent.position.y - 1)); // they fall away
		}
	}

	[Fact]
	public void TheBoostButtonSpendsABoostTiltSteersAndTheClimbRaisesAltitudeHeightMultiplierAndDifficulty()
	{
		using (var play = Run(Samurai, 1))
		{
			Assert.Contains("text \"X1\"", play.Do(BoostButton, "screen")); // two boosts to begin with
			Assert.Contains("boostsOwned : 1", play.SaveText);
			Assert.True(Constants.Player.Invulnerable && Constants.Player.velocity.y > 90);
			float x = Constants.Player.transform.position.x;
			play.Do("tilt 1", "wait 0.5", "tilt 0");
			Assert.True(Constants.Player.transform.position.x > x + 3);
			var screen = play.Do("wait 2.5", BoostButton, "wait 3", "screen"); // touches count again below 30.2 units/s
			Assert.DoesNotContain("boostButtonMat", screen); // none left
			Assert.True(PointManager.CurrentAltitude > 250);
			Assert.Equal(2, PointManager.CurrentHeightMultiplier);
			Assert.True(PlacementManager.difficulty > 1);
			Assert.Matches(@"object Samurai \d+,\d+", screen); // the camera and the sky follow
			Assert.Contains("object bgSky 320,480", screen);
			Assert.True(Veggies(screen).Count >= 4); // veggies are placed ahead, and power-ups and hazards
			Assert.Contains(Engine.Objects, g => g.layer == Constants.ItemLayer && g.transform.position.y > Constants.Player.transform.position.y);
		}
	}

	[Fact]
	public void FallingPastTheDeathRangeEndsTheRunInTheDeathMenuAfterAnnouncingAHighScoreAndReportsIt()
	{
		using (var play = Run(Samurai, 2, "pHighestPointsSamurai : 100", "weaponEquipped : GreenSpear", "suitEquipped : BroccoliSuit"))
		{
			Swipe(play);
			Assert.Contains("text \"NEW   HIGH   SCORE!\"", play.Do("wait 1.2", "screen"));
			var p = Constants.Player;
			var printed = play.Do(BoostButton);
			for (int i = 0; i < 100 && !p.Killing; i++) printed += play.Do("wait 0.1");
			Assert.InRange(PointManager.HighestAltitude - p.transform.position.y, 120, 124); // 120 units below the top of the climb,
			Assert.True(p.transform.position.y > 50); // far above the ground
			for (int i = 0; i < 20 && !Shown<MenuDeath>(); i++) printed += play.Do("wait 0.1");
			printed += play.Do("wait 0.2", "screen");
			Assert.Contains("[camera MenuDeath/Camera", printed);
			Assert.Matches("OpenFeint: score [0-9]+ to leaderboard 921247", printed);
			Assert.Contains("OpenFeint: achievement " + Constants.ofBroccoliSamuraiId + " at 100", printed);
		}
	}

	[Fact]
	public void EachPowerUpTakesEffectWhenTheSamuraiReachesIt()
	{
		using (var play = Run(Samurai, 2, "LeafOwned : 1", "WhirlwindOwned : 1", "DragonOwned : 1"))
		{
			var p = Constants.Player;
			int sp = AccountManager.spTotal;
			Assert.Matches(@"text ""\+[1-4]00 SP""", Reach(play, ItemType.coin));
			Assert.True(AccountManager.spTotal >= sp + 100);
			var screen = Reach(play, ItemType.boost);
			Assert.Contains("text \"+1   BOOST\"", screen);
			Assert.Contains("text \"X3\"", screen);
			Assert.Contains("sprite PUIconsMat 352,90 64x64", Reach(play, ItemType.chance, 0.6f)); // its icon flies in
			Assert.True(p.ChanceToken);
			Assert.Contains("sprite PUIconsMat 568,90 64x64", Reach(play, ItemType.tea, 0.6f));
			Assert.Contains("sprite PUIconsMat 496,90 64x64", Reach(play, ItemType.leaf, 0.6f));
			int n = Swipe(play).Count;
			Assert.InRange(Launch(play), Speed(n, 1.5f) - 1, Speed(n, 1.5f)); // tea: one and a half times the launch
			play.Do("wait 3");
			Assert.Equal(-1.56f, p.velocity.y, 2); // the leaf: a slow fall

			int sliced = PointManager.VeggiesSliced;
			Reach(play, ItemType.whirlwind);
			Assert.True(p.Spinning);
			Assert.InRange(Launch(play), Speed(5, 1.5f) - 1, Speed(5, 1.5f)); // it spun through the veggies above, launched as a combo of 5 (with tea)
			Assert.True(PointManager.VeggiesSliced > sliced);

			sliced = PointManager.VeggiesSliced;
			Reach(play, ItemType.dragon, 1.5f);
			Assert.True(p.Dragonning);
			Assert.Equal(40f, p.velocity.y);
			Assert.True(PointManager.VeggiesSliced > sliced && p.DragonCombo > 0); // veggies it flies through are sliced
		}
	}

	/// The speed lost to gravity over the time.
	static float Pull(Play play, float seconds)
	{
		float vy = Constants.Player.velocity.y;
		play.Do($"wait {seconds}");
		return vy - Constants.Player.velocity.y;
	}

	[Fact]
	public void EachHazardTakesEffectWhenTheSamuraiReachesIt()
	{
		using (var play = Run(Samurai, 3))
		{
			var p = Constants.Player;
			Reach(play, ItemType.poison);
			Assert.True(p.PoisonDuration > 9);
			int n = Swipe(play).Count;
			Assert.InRange(Launch(play), Speed(n, 0.5f) - 1, Speed(n, 0.5f)); // poison: half the launch

			Swipe(play);
			Launch(play);
			Assert.True(p.velocity.y > 5);
			Reach(play, ItemType.overhang, 0.02f);
			Assert.True(p.velocity.y < 0); // the ledge stops the climb

			play.Do("wait 0.4");
			float vy = p.velocity.y;
			ItemManager.SpawnItem(ItemType.bomb, p.transform.position - Vector3.up, Quaternion.identity);
			play.Do("wait 0.02");
			Assert.InRange(p.velocity.y, vy - 7 - 1, vy - 7); // blown down
			Assert.True(Constants.pInput.StunTime > 0.3f); // and stunned

			Reach(play, ItemType.oni, 0.02f);
			Assert.Equal(0, p.PoisonDuration); // the curse lifts the poison
			Assert.Equal(10, Pull(play, 0.2f), 1); // and doubles gravity: 1 unit/s a step
		}
	}

	[Fact]
	public void MatchFallsFromHighAndDashesOnlyCombosOfOneKindScoredWithoutHeight()
	{
		using (var play = Run(Match, 1))
		{
			var p = Constants.Player;
			Assert.True(p.transform.position.y > 500 && p.velocity.y < 0);
			Assert.True(Swipe(play, k => k.Count >= 3 && k[0] != k[1]).Count >= 3); // mixed kinds: no dash
			play.Do("wait 1");
			Assert.Equal(0, PointManager.VeggiesSliced);
			int n = Swipe(play, k => k.All(x => x == k[0])).Count;
			Assert.True(n >= 3);
			Assert.InRange(Launch(play), Speed(n) - 1, Speed(n));
			var screen = play.Do("wait 0.5", "screen");
			Assert.Contains($"text \"{n}   COMBO!\"", screen);
			Assert.Equal((50 * n * n).ToString(), Score(screen)); // no points a slice, no height multiplier
			for (int i = 0; i < 50 && Constants.Player.velocity.y > -4; i++) play.Do("wait 0.1");
			Constants.Player.transform.position = new Vector3(0, 0, 0); // at the ground (the fall from the top takes two minutes)
			play.Do("wait 0.4");
			Assert.True(Constants.Player.transform.position.y < -1 && !Constants.Player.Killing); // the ground is at -3 here
			play.Do("wait 0.6");
			Assert.True(Constants.Player.Killing);
		}
	}

	static int Hearts(string screen) => Regex.Matches(screen, "sprite PrecisionMat").Count;

	[Fact]
	public void PrecisionShowsThreeLivesABombTakesOneAnExtraLifeGivesItBackAndTheLastEndsTheRun()
	{
		using (var play = Run(Precision, 1))
		{
			Assert.Equal(3, Hearts(play.Do("screen")));
			var screen = Reach(play, ItemType.bomb);
			Assert.Equal(2, Hearts(screen));
			Assert.Contains("text \"2   LIVES LEFT\"", screen);
			play.Do("wait 2");
			screen = Reach(play, ItemType.extraLife);
			Assert.Equal(3, Hearts(screen));
			Assert.Contains("text \"+1   LIFE\"", screen);
			for (int i = 0; i < 3; i++) Reach(play, ItemType.bomb);
			Assert.Equal(0, Hearts(play.Do("wait 1.5", "screen")));
			Assert.True(Shown<MenuDeath>());
		}
	}

	[Fact]
	public void HarmonyCountsDownItsTimeGainsTwentySecondsAnItemAndEndsWhenTimeIsUp()
	{
		using (var play = Run(Harmony, 1))
		{
			Assert.Contains("text \"2:00\" 477,15", play.Do("screen"));
			var screen = Reach(play, ItemType.extraTime);
			Assert.Contains("text \"+20   SECONDS\"", screen);
			Assert.Contains("text \"2:20\"", screen);
			Assert.Contains("text \"2:19\"", play.Do(BoostButton, "wait 1", "screen")); // the clock runs from the start of the climb
			PlacementManager.gameTime += 139; // two minutes and more go by
			screen = play.Do("wait 0.1", "screen");
			Assert.Contains("text \"0:00\"", screen);
			Assert.Contains("sprite Menu/LargeBannerMat 192,384 256x320 uv 162,0", screen); // time up
			Assert.True(Constants.Player.Killing && Constants.Player.transform.position.y > 100); // not a fall
			play.Do("wait 2");
			Assert.True(Shown<MenuDeath>());
		}
	}

	[Fact]
	public void HardcorePlaysItsMusicLaunchesHarderUnderDoubleGravityAndBombsBlowThreeTimesHarder()
	{
		using (var play = Run(Hardcore, 1))
		{
			var p = Constants.Player;
			Assert.Same(Constants.MusicHardcore, Constants.MusicSource.clip);
			play.Do(BoostButton);
			Assert.InRange(p.velocity.y, Speed(8, 1.5f) - 10, Speed(8, 1.5f));
			Assert.Equal(50, Pull(play, 1), 1);
			float vy = p.velocity.y;
			ItemManager.SpawnItem(ItemType.bomb, p.transform.position - Vector3.up, Quaternion.identity);
			play.Do("wait 0.02");
			Assert.Equal(vy - 1, p.velocity.y, 2); // the boost is invulnerable
			play.Do("wait 3");
			vy = p.velocity.y;
			ItemManager.SpawnItem(ItemType.bomb, p.transform.position - Vector3.up, Quaternion.identity);
			play.Do("wait 0.02");
			Assert.InRange(p.velocity.y, vy - 21 - 2, vy - 21);
		}
	}

	[Fact]
	public void PracticeNeverEndsFallingPastTheGroundBoostsTheSamuraiBackUp()
	{
		using (var play = Run(Practice, 1))
		{
			var p = Constants.Player;
			Swipe(play);
			for (int i = 0; i < 200 && p.velocity.y < 50; i++) play.Do("wait 0.02");
			Assert.True(p.transform.position.y < 1 && p.Invulnerable);
			Assert.InRange(p.velocity.y, Speed(8) - 3, Speed(8));
			play.Do("wait 2");
			Assert.False(p.Dead || p.Killing || Shown<MenuDeath>());
			Assert.True(PlacementManager.nextVeggieHeightMin > 10); // veggies to land on above
		}
	}

	[Fact]
	public void AScratchItLeftBehindByOneGameDoesNotKeepThemFromTheNext()
	{
		using (var play = Run(Samurai, 2))
		{
			ItemManager.SpawnItem(ItemType.chance, Constants.Player.transform.position + new Vector3(0, 60, 0), Quaternion.identity);
			Application.LoadLevel("prototype_scene"); // Retry on the death menu
			play.Do("wait 4");
			Reach(play, ItemType.chance);
			Assert.True(Constants.Player.ChanceToken);
		}
	}

	[Theory]
	[InlineData(GameMode.Samurai, false, "bomb poison oni overhang tea chance coin boost extraTime extraLife")]
	[InlineData(GameMode.Precision, true, "bomb oni overhang leaf whirlwind dragon chance coin boost extraTime extraLife")]
	[InlineData(GameMode.Harmony, true, "overhang tea leaf whirlwind dragon chance coin boost extraTime extraLife")]
	[InlineData(GameMode.Match, true, "leaf chance coin")]
	[InlineData(GameMode.FreePlay, true, "tea leaf")]
	public void EachModePlacesOnlyItsItemsAndLeafWhirlwindAndDragonOnlyOnceOwned(GameMode mode, bool owned, string expected)
	{
		Constants.CurrentGameMode = mode;
		using (var play = new Play("prototype_scene", 2, owned ? new[] { "LeafOwned : 1", "WhirlwindOwned : 1", "DragonOwned : 1" } : new string[0]))
		{
			play.Do("wait 4");
			var names = new Dictionary<ItemType, string> { [ItemType.bomb] = "bombPrefab", [ItemType.poison] = "poisonWholePrefab", [ItemType.oni] = "oniPrefab",
				[ItemType.overhang] = "Overhang_prefab", [ItemType.tea] = "teaPrefab", [ItemType.leaf] = "leafPrefab", [ItemType.whirlwind] = "whirlwindPrefab",
				[ItemType.dragon] = "dragonPrefab", [ItemType.chance] = "scratchitPrefab", [ItemType.coin] = "CoinPrefab", [ItemType.boost] = "boostPrefab",
				[ItemType.extraTime] = "extraTimePrefab", [ItemType.extraLife] = "extraLifePrefab" };
			var at = new Dictionary<ItemType, Vector3>();
			foreach (var t in names.Keys)
			{
				at[t] = Camera.main.transform.position + new Vector3(3 + 1.5f * (at.Count % 3), -8 + 4 * (at.Count / 3), 20); // in view, not on the Samurai
				ItemManager.SpawnItem(t, at[t], Quaternion.identity);
			}
			var screen = play.Do("screen");
			var shown = names.Keys.Where(t =>
			{
				var px = Camera.main.WorldToScreenPoint(at[t]);
				return screen.Contains($"object {names[t]} {Math.Round(px.x)},{Math.Round(Screen.height - px.y)}");
			});
			Assert.Equal(expected, string.Join(" ", shown));
		}
	}

	[Fact]
	public void CombosInARowMultiplyTheScoreAndASwipeOfFewerThanThreeBreaksTheChain()
	{
		using (var play = Run(Samurai, 4))
		{
			int Sliced(Func<List<string>, bool> kinds = null)
			{
				int before = PointManager.VeggiesSliced;
				Swipe(play, kinds);
				Launch(play);
				return PointManager.VeggiesSliced - before;
			}
			int n1 = Sliced(), n2 = Sliced(); // below 250 units the height multiplier is 1
			Assert.True(n1 >= 3 && n2 >= 3);
			var screen = play.Do("wait 0.2", "screen");
			Assert.Contains("text \"CHAIN   X2\"", screen);
			int points = 50 * n1 + 50 * n1 * n1 + 2 * (50 * n2 + 50 * n2 * n2);
			Assert.Equal(points.ToString(), Score(screen));
			Assert.Equal(1, Sliced(k => k.Count == 1));
			screen = play.Do("wait 0.2", "screen");
			Assert.Equal((points + 50 * 3).ToString(), Score(screen)); // the slice still counts three times
			Assert.Equal(0, PointManager.CurrentCombosInARow);
			Assert.Contains("sprite combo_Mat 80,624 480x96 uv 2,92", screen); // "chain break"
		}
	}

	[Fact]
	public void TheExtraSPItemsUpgradePlacesMoreCoinsOnTheSameClimb()
	{
		int Coins(string chance)
		{
			using (var play = Run(Samurai, 1, "boostsOwned : 2", "extraCoinScratchitChance : " + chance))
			{
				var placed = new HashSet<(float, float)>();
				play.Do(BoostButton, "wait 2.5", BoostButton);
				for (int i = 0; i < 40; i++)
				{
					play.Do("wait 0.1");
					foreach (var g in Engine.Objects.Where(g => g.name.StartsWith("CoinPrefab") && g.active && g.transform.position.x < 40))
						placed.Add((g.transform.position.x, g.transform.position.y));
				}
				return placed.Count;
			}
		}
		int none = Coins("0.00"), most = Coins("3.00");
		Assert.True(most > none, $"{most} coins at rank 4, {none} without");
	}
}
