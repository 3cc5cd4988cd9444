using System;
using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class ItemNode : MonoBehaviour
	{
		private void Start()
		{
			float num = UnityEngine.Random.Range(0f, 1f);
			if (num < 0.5f)
			{
				num = UnityEngine.Random.Range(0f, 10.2f);
				if (num < 4f)
				{
					ItemManager.SpawnItem(ItemType.leaf, base.transform.position, Quaternion.identity);
				}
				if (num >= 4f && num < 7f)
				{
					ItemManager.SpawnItem(ItemType.tea, base.transform.position, Quaternion.identity);
				}
				if (num >= 7f && num < 9f)
				{
					ItemManager.SpawnItem(ItemType.whirlwind, base.transform.position, Quaternion.identity);
				}
				if (num >= 9f && num < 10f)
				{
					ItemManager.SpawnItem(ItemType.dragon, base.transform.position, Quaternion.identity);
				}
			}
			else
			{
				float num2 = PlacementManager.difficulty;
				num = UnityEngine.Random.Range(num2, 10f);
				if (num < 5f)
				{
					ItemManager.SpawnItem(ItemType.poison, base.transform.position, Quaternion.identity);
				}
				if (num >= 5f && num < 9f)
				{
					ItemManager.SpawnItem(ItemType.bomb, base.transform.position, Quaternion.identity);
				}
				if (num >= 9f && num < 10f)
				{
					ItemManager.SpawnItem(ItemType.oni, base.transform.position, Quaternion.identity);
				}
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
