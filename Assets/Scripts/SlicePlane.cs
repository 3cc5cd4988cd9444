using UnityEngine;

namespace IxvaLia
{
	/// A slash trail on the Samurai (slash_1..3, and slash_4 on the right hand): shown for a moment per cut,
	/// or held for the whirlwind spin (kind 4) until deactivated; its UVs pick the equipped weapon's slash.
	public sealed class SlicePlane : MonoBehaviour
	{
		private static readonly float[] showTimes = { 0f, 0.2f, 0.2f, 0.35f, 0f };
		private float timeLeft;
		private bool activated;
		private Vector2[] baseUVs;

		public bool Activated { get { return activated; } }

		private void Awake()
		{
			if (renderer != null) renderer.enabled = false;
		}

		public void Activate(int kind)
		{
			activated = true;
			timeLeft = showTimes[Mathf.Clamp(kind, 0, 4)];
			if (renderer != null) renderer.enabled = true;
		}

		public void Deactivate()
		{
			activated = false;
			if (renderer != null) renderer.enabled = false;
		}

		private void Update()
		{
			if (activated && timeLeft > 0f && !Constants.Paused)
			{
				timeLeft -= Time.deltaTime;
				if (timeLeft <= 0f) Deactivate();
			}
		}

		/// Draws with the weapon-tinted slice material; the slash texture holds one row per weapon (in Weapon's order, top first).
		public void ModifyUVs(Weapon weapon)
		{
			if (renderer != null) renderer.material = Constants.SliceMat;
			MeshFilter mf = GetComponent<MeshFilter>();
			if (mf == null || mf.mesh == null) return;
			if (baseUVs == null) baseUVs = mf.mesh.uv;
			Vector2[] uv = new Vector2[baseUVs.Length];
			for (int i = 0; i < uv.Length; i++)
				uv[i] = new Vector2(baseUVs[i].x, (baseUVs[i].y + 5 - (int)weapon) / 6f);
			mf.mesh.uv = uv;
		}
	}
}
