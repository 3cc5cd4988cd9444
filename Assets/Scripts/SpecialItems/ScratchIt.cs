using UnityEngine;

namespace IxvaLia.SpecialItems{
	/// <summary>
	/// ScratchIt Item:  Gives the player the scratchcard minigame.
	/// </summary>
	public sealed class ScratchIt : SpecialItem {

		//Gives player Scratchcard minigame
		public override void ApplyEffect (Avatar player) {
			// A dead avatar gets nothing and the item stays active, so it can still be picked up
			// later.
			if(!player.Dead)
			{
					PointManager.ChanceCard = true;

					PointManager.ChanceGameActivated = true;

					//scratchPowerup
					Constants.SFXPowerupSource.PlayOneShot(Constants.SFXScratchPowerup);

					player.ChanceToken = true;


					//Displays the Scratchcard icon in the HUD.
					Constants.PowerUpDisplay.SetPUIcon( PowerupType.scratchit, Vector2.zero, 0 );
					PointManager.CurrentPoints += PointManager.PointsPerPowerup;
					//particle emitters stuff is here.
					transform.parent.FindChild("effectCloudPoof").gameObject.GetComponent<ParticleEmitter>().emit = true;
					// Hiding every child makes the pickup vanish while its object stays in the
					// scene.
					for(int i = 0; i < transform.childCount; i++)
					{
						transform.GetChild(i).gameObject.active = false;
					}
					Active = false;
					timeDeactivated = Time.time;
			}
		}

		public override void Move ()
		{
		}

	}
}
