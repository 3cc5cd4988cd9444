using UnityEngine;

namespace IxvaLia
{
	/// A whole veggie from VeggieManager's pools: it hangs where it was placed until left behind, is selected by a
	/// swipe and sliced by the dash (or by the dragon flying through it).
	public sealed class Veggie : MonoBehaviour
	{
		[HideInInspector] public VeggieType type;
		[HideInInspector] public int PoolPos;
		[HideInInspector] public int matchMapPos = -1;
		[HideInInspector] public GameObject CollisionChild;

		private bool selected;

		public void FindCollision()
		{
			for (int i = 0; i < transform.childCount && CollisionChild == null; i++)
			{
				if (transform.GetChild(i).GetComponent<Collider>() != null)
					CollisionChild = transform.GetChild(i).gameObject;
			}
		}

		public void Select()
		{
			selected = true;
			SetMaterial(Constants.Main_Assets_Selected_Mat);
		}

		public void Deselect()
		{
			if (!selected) return;
			selected = false;
			SetMaterial(Constants.Main_Assets_Mat);
		}

		public void Slice()
		{
			Deselect();
			VeggieManager.SpawnSlicedVeggie(type, transform.position);
			VeggieManager.ReleaseVeggie(type, PoolPos);
		}

		public void CustomUpdate()
		{
			Avatar player = Constants.Player;
			float below = player.transform.position.y - transform.position.y;
			if (Constants.CurrentGameMode == GameMode.Match ? below < -player.DeathRange / 5f : below > player.DeathRange)
			{
				VeggieManager.ReleaseVeggie(type, PoolPos);
			}
			else if (player.Dragonning && (player.transform.position - transform.position).magnitude < 2.4f)
			{
				Constants.SFXCutSource.PlayOneShot(Constants.SFXCuts[Random.Range(0, 4)]);
				PointManager.VeggiesSliced += 1;
				player.DragonCombo++;
				Slice();
			}
		}

		private void SetMaterial(Material mat)
		{
			if (renderer != null) renderer.material = mat;
			for (int i = 0; i < transform.childCount; i++)
			{
				Renderer r = transform.GetChild(i).renderer;
				if (r != null && transform.GetChild(i).gameObject != CollisionChild) r.material = mat;
			}
		}
	}
}
