using UnityEngine;

namespace IxvaLia.SpecialItems
{
	internal class BombEffect : MonoBehaviour
	{
		public float TimeExisted;

		private void Update()
		{
			this.TimeExisted += Time.deltaTime;
			if (this.TimeExisted > 0.3f) // We've waited for the effect animation to play.
			{
				for (int i = 0; i < this.transform.childCount; i++)
				{
					this.transform.GetChild(i).GetComponent<ParticleEmitter>().emit = false; 
				}
			}
			// Both checks keep passing on later frames, so each loop reruns every frame; only the
			// children are deactivated, not this object.
			if (this.TimeExisted > 1.5f) // Particles now invisible, deactivate gameObject.
			{
				for (int i = 0; i < this.transform.childCount; i++)
				{
					this.transform.GetChild(i).gameObject.active = false;
				}
			}
		}
	}
}
