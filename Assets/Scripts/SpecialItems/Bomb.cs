using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class Bomb : SpecialItem
	{
		public float Force = 7f; //Avatar.Bomb turns an upward push into -7 (-21 = 7*3 in Hardcore), the same as a hit from above
		
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Dead && !player.Invulnerable)
			{
				if (!player.Dragonning && !player.Spinning)
				{
					Constants.SFXHazardSource.PlayOneShot(Constants.SFXBomb);
					PointManager.AvoidedAllHazards = false;
					PointManager.HazardsCollected++;
					PointManager.BombsCollected++;
					player.Bomb(transform.position, Force); //Avatar handles Hardcore force and Precision lives
					if (Constants.CurrentGameMode == GameMode.Precision && player.lives == 1)
					{
						PointManager.precisionDownToOne = true;
					}
				}
				transform.FindChild("Particle System").gameObject.active = true;
				Instantiate(Constants.effectBomb, transform.position, Quaternion.identity);
				transform.GetChild(0).gameObject.active = false;
				if (transform.GetChild(1).renderer != null)
				{
					transform.GetChild(1).renderer.enabled = false;
				}
				Active = false;
				timeDeactivated = Time.time;
			}
		}
		
		public override void Move()
		{
		}
	}
}
