/*
 * A collectible coin worth a random amount that, when a living player touches it, adds its value
 * to the account and bonus totals and shows the popup for that amount. It then hides itself,
 * leaving only its poof effect visible.
 */
using System;
using UnityEngine;

namespace IxvaLia.SpecialItems
{
	internal class Coin : SpecialItem
	{
		public int Value = 100;
		
		private void Start()
		{
			// Integer Random.Range excludes its upper bound, so this yields 100, 200, 300, 400 or
			// 500.
			this.Value = UnityEngine.Random.Range(1, 6) * 100;
			if (Constants.CurrentGameMode == GameMode.Match || Constants.CurrentGameMode == GameMode.Harmony)
			{
				// Integer division turns, for example, 300 into 30; the popup checks below accept
				// both scales.
				this.Value /= 10;
			}
		}
		
		public override void ApplyEffect(Avatar player)
		{
			if (!player.Dead)
			{
				Constants.SFXPowerupSource.PlayOneShot(Constants.SFXCoin);
				PointManager.CoinsCollected++;
				AccountManager.spTotal += this.Value;
				PointManager.BonusSP += this.Value;
				// Each value matches exactly one of these checks, so exactly one popup is shown.
				if (this.Value == 100 || this.Value == 10)
				{
					Constants.PowerupText.DisplayText(PowerupType.coin1, null);
				}
				if (this.Value == 200 || this.Value == 20)
				{
					Constants.PowerupText.DisplayText(PowerupType.coin2, null);
				}
				if (this.Value == 300 || this.Value == 30)
				{
					Constants.PowerupText.DisplayText(PowerupType.coin3, null);
				}
				if (this.Value == 400 || this.Value == 40)
				{
					Constants.PowerupText.DisplayText(PowerupType.coin4, null);
				}
				if (this.Value == 500 || this.Value == 50)
				{
					Constants.PowerupText.DisplayText(PowerupType.coin5, null);
				}
				// Active set to false together with the timestamp marks the coin as taken.
				base.transform.FindChild("effectCloudPoof").gameObject.active = true;
				base.renderer.enabled = false;
				this.Active = false;
				this.timeDeactivated = Time.time;
			}
		}
		
		public override void Move()
		{
			base.transform.Rotate(Vector3.forward, Time.deltaTime * 80f);
		}
	}
}
