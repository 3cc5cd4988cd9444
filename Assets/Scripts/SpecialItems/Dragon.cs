/*
 * A power-up that, when a living, non-spinning player touches it, starts dragon mode with a force
 * and duration scaled by the account's dragon tier. It also scores the pickup and hides itself and
 * all of its children.
 */
using UnityEngine;

namespace IxvaLia.SpecialItems
{
	public sealed class Dragon : SpecialItem
	{
		private float UpForce = 60f;
		private float Duration = 7f;
		
		private void Start()
		{
			// Tier 1 gives 40 force for 7 seconds, and tier 3 gives 54 force for 10 seconds.
			this.UpForce = 40f + (AccountManager.DragonTier - 1) * 7f;
			this.Duration = 7f + (AccountManager.DragonTier - 1) * 1.5f;
		}
		
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Dead && !player.Spinning)
			{
				Constants.SFXPowerupSource.PlayOneShot(Constants.SFXPowerUp);
				// Picking up a second dragon while already Dragonning first runs the combo
				// handling, then restarts dragon mode.
				if (Constants.Player.Dragonning)
				{
					Constants.Player.ProcessDragonCombo();
				}
				player.transform.LookAt(base.transform.position + Vector3.up, Vector3.right);
				player.OrientUpLeft = false;
				player.EndDash();
				player.StartDragon(this.UpForce, this.Duration);
				PointManager.DragonsCollected++;
				PointManager.CurrentPoints += PointManager.PointsPerPowerup;
				// The poof effect is found on the parent, not on this object.
				base.transform.parent.FindChild("effectCloudPoof").gameObject.active = true;
				base.renderer.enabled = false;
				// Children are switched off one by one, so no child stays visible after pickup.
				int i = 0;
				while (i < base.transform.childCount)
				{
					base.transform.GetChild(i).gameObject.active = false;
					i++;
				}
				this.Active = false;
				this.timeDeactivated = Time.time;
			}
		}
		
		public override void Move()
		{
		}
	}
}
