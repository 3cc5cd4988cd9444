/*
 * Power-up that, when a living avatar touches it, plays a sound, shows a timed icon, makes the
 * avatar float, adds points, then hides itself and records when it was deactivated.
 */
using UnityEngine;

namespace IxvaLia.SpecialItems {
	public sealed class Leaf : SpecialItem
	{
		public float Duration = 7.0f;
		public float minVelocity = -1.56f;

		void Start() 
		{
			// Replaces the inspector value: 2 seconds per tier above 1, so tier 1 gives 7 and tier
			// 3 gives 11.
			Duration = (7 + (AccountManager.LeafTier - 1) * 2);
		}

		public override void ApplyEffect(Avatar player)
		{
			if (player.Dead == false)
			{
				Constants.SFXPowerupSource.PlayOneShot(Constants.SFXPowerUp);	
				Constants.PowerUpDisplay.SetPUIcon(PowerupType.leaf, player.MyCam.camera.WorldToScreenPoint(this.transform.position), Duration); 
				PointManager.LeavesCollected++;
				player.StartFloat(minVelocity, Duration);
				PointManager.CurrentPoints += PointManager.PointsPerPowerup;
				this.transform.parent.FindChild("effectCloudPoof").gameObject.active = true;
				this.renderer.enabled = false;
				for(int i = 0; i < this.transform.childCount; i++)
					this.transform.GetChild(i).gameObject.active = false;
				
				Active = false;
				timeDeactivated = Time.time;
			}
		}
		
		public override void Move(){

		}
	}
}
