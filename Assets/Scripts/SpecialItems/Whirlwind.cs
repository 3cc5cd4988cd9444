using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class Whirlwind : SpecialItem
	{
		public float Distance = 20f;
		
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Dead && !player.Dragonning)
			{
				Constants.SFXPowerupSource.PlayOneShot(Constants.SFXPowerUp);
				Constants.PowerUpDisplay.SetPUIcon(PowerupType.whirlwind, player.MyCam.camera.WorldToScreenPoint(transform.position), 0f);
				if (player.Spinning)
				{
					player.ProcessWhirlwindCombo();
				}
				player.StartWhirlwind(Distance);
				PointManager.WhirlwindsCollected++;
				PointManager.CurrentPoints += PointManager.PointsPerPowerup;
				transform.parent.FindChild("effectCloudPoof").gameObject.active = true;
				renderer.enabled = false;
				for (int i = 0; i < transform.childCount; i++)
				{
					transform.GetChild(i).gameObject.active = false;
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
