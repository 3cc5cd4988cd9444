/*
 * Spawns at most one random item where this node sits, then removes the node. Start rolls once to
 * choose the helpful pool or the hazardous pool, then rolls again to pick an item inside that
 * pool.
 */
using System;
using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class ItemNode : MonoBehaviour
	{
		private void Start()
		{
			float roll = UnityEngine.Random.Range(0f, 1f);
			if (roll < 0.5f)
			{
				// The range runs past 10, so a roll in [10, 10.2) matches no branch and spawns
				// nothing. The weights are leaf 4, tea 3, whirlwind 2 and dragon 1, each out of
				// 10.2.
				roll = UnityEngine.Random.Range(0f, 10.2f);
				if (roll < 4f)
				{
					ItemManager.SpawnItem(ItemType.leaf, base.transform.position, Quaternion.identity);
				}
				if (roll >= 4f && roll < 7f)
				{
					ItemManager.SpawnItem(ItemType.tea, base.transform.position, Quaternion.identity);
				}
				if (roll >= 7f && roll < 9f)
				{
					ItemManager.SpawnItem(ItemType.whirlwind, base.transform.position, Quaternion.identity);
				}
				if (roll >= 9f && roll < 10f)
				{
					ItemManager.SpawnItem(ItemType.dragon, base.transform.position, Quaternion.identity);
				}
			}
			else
			{
				// Difficulty raises the lower bound. For example, a difficulty of 5 rules out
				// poison and leaves only bomb (5 to 9) or oni (9 to 10).
				roll = UnityEngine.Random.Range(PlacementManager.difficulty, 10f);
				if (roll < 5f)
				{
					ItemManager.SpawnItem(ItemType.poison, base.transform.position, Quaternion.identity);
				}
				if (roll >= 5f && roll < 9f)
				{
					ItemManager.SpawnItem(ItemType.bomb, base.transform.position, Quaternion.identity);
				}
				if (roll >= 9f && roll < 10f)
				{
					ItemManager.SpawnItem(ItemType.oni, base.transform.position, Quaternion.identity);
				}
			}
			// The node is destroyed in every case, whether or not anything spawned.
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
