using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class extraTime : SpecialItem
	{
		public float Seconds = 20f;
		
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Dead && !player.Killing)
			{
				Constants.SFXPowerupSource.PlayOneShot(Constants.SFXPowerUp);
				PointManager.ExtraHarmonyTime += Seconds;
				PointManager.ExtraTimesCollected++;
				PointManager.CurrentPoints += PointManager.PointsPerPowerup;
				Constants.PowerupText.DisplayText(PowerupType.extraTime, null);
				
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
