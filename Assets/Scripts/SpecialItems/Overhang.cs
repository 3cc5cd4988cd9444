using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class Overhang : SpecialItem
	{
		public float DownForce = -0.25f;
		private bool hit;
		
		private void OnEnable() //ItemManager re-enables the object on every spawn
		{
			hit = false;
		}
		
		public override void ApplyEffect(Avatar player)
		{
			if (!hit && !player.Dead && !player.Invulnerable && !player.Spinning && !player.Dragonning && player.velocity.y > 0f)
			{
				Constants.SFXHazardSource.PlayOneShot(Constants.SFXOverhangHit);
				PointManager.AvoidedAllHazards = false;
				PointManager.HazardsCollected++;
				player.Shuriken(DownForce); //knocked back down; the ledge stays
				hit = true;
			}
		}
		
		public override void Move()
		{
		}
	}
}
