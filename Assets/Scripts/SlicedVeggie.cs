/*
 * Runs a pooled veggie that has been cut into two halves. Start finds the half children for the
 * veggie's type and records each half's offset and rotation from the root. Initialize restores
 * those poses around the root's current position and switches updating on. CustomUpdate then moves
 * both halves until the first half falls far enough below the player, then hides the particle
 * child and hands the object back to the pool. Start must run before Initialize, which uses what
 * Start records, and CustomUpdate is not a Unity message, so other code must call it.
 */
using UnityEngine;

namespace IxvaLia
{
	internal class SlicedVeggie : MonoBehaviour
	{
		/// <summary>
		/// Offsets are kept relative to the root so Initialize can rebuild the halves wherever the
		/// pooled object now sits; e.g. a half at (3,5,0) under a root at (2,5,0) stores (1,0,0).
		/// </summary>
		private Vector3 initPosition1;
		private Vector3 initPosition2;
		private Quaternion initRotation1;
		private Quaternion initRotation2;
		
		private VeggieHalf half1;
		private VeggieHalf half2;
		
		private Transform pEmitter;
		private Transform slash;
		
		/// <summary>
		/// Gates CustomUpdate; it is false until Initialize runs and false again once the veggie is
		/// released.
		/// </summary>
		private bool update;
		
		/// <summary>
		/// Slot in the pool, passed back on release.
		/// </summary>
		[HideInInspector]
		public int PoolPos;
		[HideInInspector]
		public VeggieType type;
		
		private void Start()
		{
			// Only these ten types set the halves, and the lines after the switch need both.
			switch (type)
			{
				case VeggieType.broccoli:
				{
					half1 = transform.FindChild("broccoli_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("broccoli_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.cabbage:
				{
					half1 = transform.FindChild("cabbage_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("cabbage_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.carrot:
				{
					half1 = transform.FindChild("carrot_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("carrot_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.corn:
				{
					half1 = transform.FindChild("corn_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("corn_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.eggplant:
				{
					half1 = transform.FindChild("eggplant_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("eggplant_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.onion:
				{
					half1 = transform.FindChild("onion_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("onion_half2").GetComponent<VeggieHalf>();
				}
				break;
			case VeggieType.peapod:
				{
					half1 = transform.FindChild("peapod_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("peapod_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.pepper:
				{
					half1 = transform.FindChild("pepper_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("pepper_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.potato:
				{
					half1 = transform.FindChild("potato_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("potato_half2").GetComponent<VeggieHalf>();
				}
				break;
				case VeggieType.squash:
				{
					half1 = transform.FindChild("squash_half1").GetComponent<VeggieHalf>();
					half2 = transform.FindChild("squash_half2").GetComponent<VeggieHalf>();
				}
				break;
			}
			pEmitter = transform.FindChild("Squash");
			slash = transform.FindChild("veggie_slash");
			initPosition1 = half1.transform.position - transform.position;
			initPosition2 = half2.transform.position - transform.position;
			initRotation1 = half1.transform.rotation;
			initRotation2 = half2.transform.rotation;
		}
		
		public void Initialize()
		{
			half1.transform.position = initPosition1 + transform.position;
			half2.transform.position = initPosition2 + transform.position;
			// Turns back on the particle child that CustomUpdate switches off on release.
			transform.FindChild("Squash").gameObject.active = true;
			half1.transform.rotation = initRotation1;
			half2.transform.rotation = initRotation2;

			half1.Initialize(transform.position);
			half2.Initialize(transform.position);
			update = true;
		}
	
		public void CustomUpdate()
		{
			if (update)
			{
				half1.CustomUpdate();
				half2.CustomUpdate();
	
				// Since && binds tighter than ||, Match mode releases once the half is a fifth of
				// the death range below the player, and other modes wait for the full range; e.g.
				// with DeathRange 20 and the player at y 100, Match releases below 96 and the
				// others below 80.
				if ((half1.transform.position.y < Constants.Player.transform.position.y - Constants.Player.DeathRange || half1.transform.position.y < Constants.Player.transform.position.y - Constants.Player.DeathRange / 5.0f && Constants.CurrentGameMode == GameMode.Match))
				{
					// Cleared before release so the pooled object stops moving its halves until
					// Initialize runs again.
					update = false;
					transform.FindChild("Squash").gameObject.active = false;
					VeggieManager.ReleaseSlicedVeggie(type, PoolPos);
				}
			}
		}
	}
}
