/*
 * Spawns one random item at this object's position when it starts, then destroys the object, so
 * each node yields exactly one item.
 */
using System;
using UnityEngine;

namespace IxvaLia
{
    public sealed class PowerupNode : MonoBehaviour
    {
        void Start()
        {
            
            // The draw falls into bands of width 4, 3, 2, 1 and 0.2, giving about 39%, 29%, 20%,
            // 10% and 2% for leaf, tea, whirlwind, dragon and chance.
            var chance = UnityEngine.Random.Range(0f, 10.2f);

            if (chance < 4)
            {
                ItemManager.SpawnItem(ItemType.leaf, transform.position, Quaternion.identity);
            }

            if (chance >= 4 && chance < 7)
            {
                ItemManager.SpawnItem(ItemType.tea, transform.position, Quaternion.identity);
            }

            if (chance >= 7 && chance < 9)
            {
                ItemManager.SpawnItem(ItemType.whirlwind, transform.position, Quaternion.identity);
            }

            if (chance >= 9 && chance < 10)
            {
                ItemManager.SpawnItem(ItemType.dragon, transform.position, Quaternion.identity);
            }

            if (chance >= 10)
            {
                ItemManager.SpawnItem(ItemType.chance, transform.position, Quaternion.identity);
            }

			Destroy(gameObject);
        }
    }
}
