/*
 * A spinning hazard that, on first contact with a player who is neither Spinning nor Dragonning,
 * records a hazard hit and passes DownForce to the player.
 */
using UnityEngine;
namespace IxvaLia
{
	public sealed class Shuriken : SpecialItem
	{
		public float DownForce = -0.25f;
		private float rotation = 8f;
		private bool hit;
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Spinning && !player.Dragonning && !this.hit)
			{
				PointManager.AvoidedAllHazards = false;
				PointManager.HazardsCollected++;
				player.Shuriken(this.DownForce);
				this.hit = true;
			}
		}
		public override void Move()
		{
			// Turns by a fixed 8 degrees per call, not scaled by frame time.
			base.transform.FindChild("specialItem_shuriken").transform.Rotate(Vector3.forward, this.rotation);
		}
	}
}
