using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class extraLife : SpecialItem
	{
		public int MaxLives = 3;
		
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Dead && !player.Killing)
			{
				Constants.SFXPowerupSource.PlayOneShot(Constants.SFXPowerUp);
				if (player.lives < MaxLives)
				{
					player.lives++;
					Constants.PDisplay.UpdateLives(player.lives, true);
					if (player.lives == MaxLives)
					{
						PointManager.PrecisionUpToThree = true;
					}
				}
				PointManager.ExtraLivesCollected++;
				PointManager.CurrentPoints += PointManager.PointsPerPowerup;
				Constants.PowerupText.DisplayText(PowerupType.extraLife, null);
				
				transform.FindChild("effectCloudPoof").gameObject.active = true;
				transform.FindChild("effectWhirlwind").gameObject.active = false;
				transform.FindChild("pasted__pPlane2").renderer.enabled = false;
				Active = false;
				timeDeactivated = Time.time;
			}
		}
		
		public override void Move()
		{
			transform.rotation = Quaternion.Euler(Vector3.forward * Mathf.Sin(Time.time * 6) * 20);
		}
	}
}
