using UnityEngine;

namespace IxvaLia
{
	/// Places the climb ahead of the Samurai: rows of veggies (a falling grid of a few kinds in Match), hazard and
	/// power-up nodes (HazardNode / PowerupNode prefabs), coins, boosts, overhangs and each mode's own items.
	/// Difficulty grows with altitude (with time in Match); Harmony ends when its time is up.
	public static class PlacementManager
	{
		public static float gameTime;
		public static float difficulty;
		public static float difficultyDistance = 250f;
		public static bool SpawningHazards;
		public static float nextHazardHeight;
		public static float nextVeggieHeightMin;

		private const float lookAhead = 40f;
		private static readonly float[] columns = { -5f, -1.67f, 1.67f, 5f };
		private static Avatar player;
		private static float nextVeggieHeight, nextPowerupHeight, nextCoinHeight, nextBoostHeight, nextModeItemHeight, nextOverhangHeight;
		private static int matchRow;
		private static VeggieType[] matchTypes = new VeggieType[4];

		public static void Initialize(Avatar avatar)
		{
			player = avatar;
			float y = avatar.transform.position.y;
			gameTime = 0f;
			difficulty = 0f;
			SpawningHazards = false;
			nextHazardHeight = y + 19f;
			nextVeggieHeightMin = float.MinValue;
			matchRow = 0;
			if (Constants.CurrentGameMode == GameMode.Match)
			{
				y = avatar.MatchInitialHeight + 35f;
				for (int i = 0; i < matchTypes.Length; i++)
					matchTypes[i] = (VeggieType)((i * 3 + Random.Range(0, 3)) % 10);
				nextVeggieHeight = y - 6f;
				nextCoinHeight = y - Random.Range(8f, 16f);
				nextPowerupHeight = y - Random.Range(40f, 80f);
				return;
			}
			nextVeggieHeight = y + 4f;
			nextCoinHeight = y + Random.Range(15f, 30f);
			nextPowerupHeight = y + Random.Range(40f, 70f);
			nextBoostHeight = y + Random.Range(300f, 500f);
			nextModeItemHeight = y + Random.Range(100f, 160f);
			nextOverhangHeight = y + Random.Range(150f, 250f);
		}

		/// Called by Avatar each physics step (also during the intro, so the first rows are there when it ends).
		public static void CustomUpdate()
		{
			if (player == null) return;
			if (player.started && !player.cameraMove && !player.Dead)
				gameTime += Time.deltaTime;
			if (Constants.CurrentGameMode == GameMode.Match)
			{
				difficulty = Mathf.Min(gameTime / 30f, 9f);
				PlaceMatch();
				return;
			}
			difficulty = Mathf.Min(Mathf.Max(PointManager.CurrentAltitude, 0f) / difficultyDistance, 9f);
			float top = Mathf.Max(player.transform.position.y, player.MyCam.transform.position.y) + lookAhead;

			for (int rows = 0; rows < 4 && nextVeggieHeight < top; rows++)
			{
				float y = Mathf.Max(nextVeggieHeight, nextVeggieHeightMin);
				PlaceRow(y);
				nextVeggieHeight = y + Random.Range(3.5f, 4.5f) + difficulty * 0.35f;
			}
			if (SpawningHazards && nextHazardHeight < top)
			{
				Vector3 pos = new Vector3(Random.Range(-5f, 5f), nextHazardHeight, 0f);
				if (!ItemManager.CheckActiveItems(pos, 3f))
					Spawn(Constants.hazardPrefab, pos);
				nextHazardHeight += Mathf.Lerp(45f, 12f, difficulty / 9f) * Random.Range(0.7f, 1.3f);
			}
			if (nextPowerupHeight < top)
			{
				Spawn(Constants.powerupPrefab, SidePos(nextPowerupHeight));
				nextPowerupHeight += Random.Range(50f, 90f);
			}
			if (nextCoinHeight < top)
			{
				ItemManager.SpawnItem(ItemType.coin, new Vector3(Random.Range(-5f, 5f), nextCoinHeight, 0f), Quaternion.identity);
				nextCoinHeight += Constants.CurrentGameMode == GameMode.Harmony ? CoinGap(20f, 40f) : CoinGap(60f, 120f);
			}
			if (nextBoostHeight < top)
			{
				ItemManager.SpawnItem(ItemType.boost, new Vector3(Random.Range(-4f, 4f), nextBoostHeight, 0f), Quaternion.identity);
				nextBoostHeight += Random.Range(300f, 500f);
			}
			if (nextModeItemHeight < top)
			{
				Vector3 pos = new Vector3(Random.Range(-4f, 4f), nextModeItemHeight, 0f);
				if (Constants.CurrentGameMode == GameMode.Harmony)
					ItemManager.SpawnItem(ItemType.extraTime, pos, Quaternion.identity);
				if (Constants.CurrentGameMode == GameMode.Precision && player.lives < 3)
					ItemManager.SpawnItem(ItemType.extraLife, pos, Quaternion.identity);
				nextModeItemHeight += Random.Range(300f, 500f);	// as rare as boosts: Harmony's two minutes stay a limit
			}
			if (SpawningHazards && nextOverhangHeight < top)
			{
				if (difficulty >= 2f && Constants.CurrentGameMode != GameMode.Harmony)
					ItemManager.SpawnItem(ItemType.overhang, new Vector3((Random.Range(0, 2) * 2 - 1) * 6f, nextOverhangHeight, 0f), Quaternion.identity);
				nextOverhangHeight += Random.Range(90f, 150f) - difficulty * 5f;
			}

			if (Constants.CurrentGameMode == GameMode.Harmony && !player.Killing && !player.Dead
			    && gameTime >= Constants.HarmonyTimeLimit + PointManager.ExtraHarmonyTime)
			{
				Constants.PowerupText.DisplayText(PowerupType.timeup, null);
				player.ChanceToken = false;
				player.Kill(false, 2f);
			}
		}

		/// Match: the Samurai falls from MatchInitialHeight, so a grid of a few kinds is laid out below it down to the ground.
		private static void PlaceMatch()
		{
			float bottom = player.transform.position.y - lookAhead;
			for (int rows = 0; rows < 4 && nextVeggieHeight > bottom && nextVeggieHeight > 1f; rows++)
			{
				VeggieType last = matchTypes[Random.Range(0, matchTypes.Length)];
				for (int c = 0; c < columns.Length; c++)
				{
					if (Random.Range(0f, 1f) < 0.5f) last = matchTypes[Random.Range(0, matchTypes.Length)];
					VeggieManager.SpawnVeggie(last, new Vector3(columns[c], nextVeggieHeight, 0f), matchRow * columns.Length + c);
				}
				matchRow++;
				nextVeggieHeight -= 3.4f;
			}
			if (nextCoinHeight > bottom && nextCoinHeight > 1f)
			{
				ItemManager.SpawnItem(ItemType.coin, new Vector3(columns[Random.Range(0, 3)] + 1.67f, nextCoinHeight, 0f), Quaternion.identity);
				nextCoinHeight -= CoinGap(8f, 16f);
			}
			if (nextPowerupHeight > bottom && nextPowerupHeight > 1f)
			{
				Spawn(Constants.powerupPrefab, SidePos(nextPowerupHeight));
				nextPowerupHeight -= Random.Range(50f, 90f);
			}
		}

		private static void PlaceRow(float y)
		{
			int count = Random.Range(1, 4) + (difficulty < 3f ? 1 : 0);
			int start = Random.Range(0, columns.Length);
			VeggieType type = (VeggieType)Random.Range(0, 10);
			for (int i = 0; i < count; i++)
			{
				if (Random.Range(0f, 1f) > 0.35f) type = (VeggieType)Random.Range(0, 10);
				int c = (start + i * (count == 2 ? 2 : 1)) % columns.Length;
				VeggieManager.SpawnVeggie(type, new Vector3(columns[c] + Random.Range(-0.15f, 0.15f), y + Random.Range(-0.5f, 0.5f), 0f));
			}
		}

		/// The gap to the next coin: each rank of the Extra SP items upgrade (0.75 a rank, up to 3) brings coins closer, twice as many at rank 4.
		private static float CoinGap(float min, float max)
		{
			return Random.Range(min, max) / (1f + AccountManager.extraCoinScratchitChance / 3f);
		}

		private static Vector3 SidePos(float y)
		{
			return new Vector3((Random.Range(0, 2) * 2 - 1) * Random.Range(3.5f, 5f), y, 0f);
		}

		private static void Spawn(Object prefab, Vector3 pos)
		{
			if (prefab != null) Object.Instantiate(prefab, pos, Quaternion.identity);
		}
	}
}
