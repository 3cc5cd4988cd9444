using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class Poison : SpecialItem
	{
		[HideInInspector]
		public float Duration = 10f;
		[HideInInspector]
		public float Coefficient = 0.5f;
		
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Dead && !player.Invulnerable)
			{
				if (!player.Dragonning && !player.Spinning)
				{
					PointManager.AvoidedAllHazards = false;
					PointManager.HazardsCollected++;
					player.StartPoison(Coefficient, Duration); //plays the poison sounds
				}
				transform.FindChild("effectCloudPoof").gameObject.active = true;
				renderer.enabled = false;
				Active = false;
				timeDeactivated = Time.time;
			}
		}
		
		public override void Move()
		{
		}
	}
}
