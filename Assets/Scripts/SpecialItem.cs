using UnityEngine;

namespace IxvaLia
{
	public abstract class SpecialItem : MonoBehaviour
	{
		[HideInInspector] public int ArrayPos;
		[HideInInspector] public ItemType type;
		[HideInInspector] public bool Active = true;
		[HideInInspector] public float timeDeactivated;
		public float HitRadius = 2.4f;
		public float ReleaseDelay = 1.5f;
		
		public abstract void ApplyEffect(Avatar player);
		
		public abstract void Move();
		
		public void CustomUpdate() //called by ItemManager while the item is in play
		{
			if (!Active)
			{
				if (Time.time - timeDeactivated > ReleaseDelay) //effects have played out
				{
					ItemManager.ReleaseItem(type, ArrayPos);
				}
				return;
			}
			Move();
			Avatar player = Constants.Player;
			Vector3 playerPos = player.transform.position;
			float dy = transform.position.y - playerPos.y;
			if (Constants.CurrentGameMode == GameMode.Match ? dy > player.DeathRange / 5f : dy < -player.DeathRange) //left behind
			{
				ItemManager.ReleaseItem(type, ArrayPos);
			}
			else if (MathHelper.DistanceBetweenPointAndLineSegment(transform.position, playerPos - player.velocity * Time.deltaTime, playerPos) <= HitRadius)
			{
				ApplyEffect(player);
			}
		}
	}
}
