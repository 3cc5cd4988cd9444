/*
 * Tea power-up: when a living avatar collects it, it plays a sound, shows a timed icon at its
 * screen position, calls DrinkTea, counts the pickup, adds powerup points, then hides itself and
 * its children and marks itself inactive.
 */
namespace IxvaLia.SpecialItems
{
	using UnityEngine;
	using IxvaLia;
	
	public sealed class Tea : SpecialItem
	{
		//*****************************
		//**   PUBLIC VARIABLES     **//
		//*****************************
		public float Duration = 10f;
		public float ComboCoefficient = 1.05f;
		public float BaseCoefficient = 1.5f;
		
		/// <summary>
		/// Tier overrides the inspector values: tier 1 gives 10 s and 1.5, tier 3 gives 18 s and
		/// 2.16.
		/// </summary>
		private void Start()
		{
			this.Duration = 10f + (4 * (AccountManager.TeaTier - 1));
			this.BaseCoefficient = 1.5f + (0.33f * (AccountManager.TeaTier - 1));
		}
		
		public override void ApplyEffect(Avatar player)
		{
			// A dead avatar leaves the item active.
			if (player.Dead)
				return;
			
			Constants.SFXPowerupSource.PlayOneShot( Constants.SFXPowerUp );
			Constants.PowerUpDisplay.SetPUIcon(
				PowerupType.tea,
				player.MyCam.camera.WorldToScreenPoint(
					this.transform.position
					),
				this.Duration
				);
				
			PointManager.TeasCollected++;
			player.DrinkTea(this.BaseCoefficient, this.Duration);

			PointManager.CurrentPoints = PointManager.CurrentPoints + PointManager.PointsPerPowerup;

			//Aesthetic special item management.
			this.transform.parent.FindChild("effectCloudPoof").gameObject.active = true;
			this.renderer.enabled = false;
			for( int i = 0; i < this.transform.childCount; i++)
			{
				this.transform.GetChild( i ).gameObject.active = false;
			}
			
			this.Active = false;
			this.timeDeactivated = Time.time;
		}
		
		public override void Move() { /* Do nothing */ }
	}
}
