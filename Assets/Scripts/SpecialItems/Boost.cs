using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace IxvaLia.SpecialItems
{
	class Boost : SpecialItem
	{
        public int Value = 1;

        public override void ApplyEffect(IxvaLia.Avatar player)
        {
            if (!player.Dead && !player.Killing)
            {
                Constants.SFXPowerupSource.PlayOneShot(Constants.SFXCoin);

                if (AccountManager.boostsOwned < 99)
                {
                    AccountManager.boostsOwned++;
                    AccountManager.UpdateAccount();
                    Constants.PDisplay.UpdateBoost();
                    Constants.PowerupText.DisplayText(PowerupType.plusOneBoost,null);
                }

                transform.FindChild("effectCloudPoof").gameObject.active = true;
                transform.FindChild("effectWhirlwind").gameObject.active = false;
                transform.FindChild("pasted__pPlane2").renderer.enabled = false;

                this.Active = false;
                this.timeDeactivated = Time.time;
            }
        }
        public override void Move()
        {
            transform.rotation = Quaternion.Euler(Vector3.forward * Mathf.Sin(Time.time * 6) * 20);
        }
	}
}
