using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IxvaLia;
using UnityEngine;
using Xunit;

public class InGameMenuTests
{
	static Play Run(int seed, params string[] save)
	{
		var play = new Play("mainMenu_scene", seed, new[] { "spTotal : 100", "PlayMusic : 1", "PlaySound : 1" }.Concat(save).ToArray());
		play.Do("wait 2", "tap 120 370", "wait 1", "tap 310 876", "wait 4");
		return play;
	}

	/// Slices the lowest veggie on screen and lets the Samurai fall until a menu opens.
	static int Fall(Play play)
	{
		var m = Regex.Matches(play.Do("screen"), @"object \w+WholePrefab (\d+),(\d+)").Cast<Match>().OrderByDescending(v => int.Parse(v.Groups[2].Value)).First();
		int x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value);
		play.Do($"drag {x - 50} {y} {x + 50} {y} 0.1");
		int i = 0;
		for (; i < 100 && !Engine.Objects.Any(g => g.GetComponent<MenuChance>() != null || g.GetComponent<MenuDeath>() != null); i++) play.Do("wait 0.2");
		return i;
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void Explore(int seed)
	{
		using (var play = Run(seed))
		{
			ItemManager.SpawnItem(ItemType.chance, Constants.Player.transform.position, Quaternion.identity);
			int n = Fall(play);
			var log = n + "\n" + play.Printed + play.Do("wait 0.5", "screen");
			File.WriteAllText("/tmp/ingame/explore" + seed + ".txt", log);
		}
	}
}
