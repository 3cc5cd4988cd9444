using UnityEngine;

namespace IxvaLia
{
	/// The gameplay camera: it joins the Samurai (Avatar.MyCam) and, once Avatar's intro sweep is over, follows
	/// the climb from below it (from above it in Match, where the Samurai falls), keeping it on screen.
	public sealed class FollowCam : MonoBehaviour
	{
		[HideInInspector] public bool Stopped = false;
		[HideInInspector] public float LastIdleTime = -10f;
		public float FollowSpeed = 6f;
		public float SettleTime = 1f;
		public float MaxLead = 5f;	// the view is 11.5 units from its centre to its edge

		private Avatar player;

		private void Awake()
		{
			player = GameObject.Find("Samurai").GetComponent<Avatar>();
			player.MyCam = this;
		}

		/// Called by Avatar each physics step while it plays.
		public void CustomUpdate()
		{
			if (Stopped) return;
			// Avatar's intro ends with the camera this far from the Samurai
			float target = player.transform.position.y + (Constants.CurrentGameMode == GameMode.Match ? -4f : 6.235681f);
			// after an idle moment (the dragon's end) the camera eases back in instead of snapping
			float ease = Mathf.Clamp((Time.time - LastIdleTime) / SettleTime, 0.1f, 1f);
			Vector3 pos = transform.position;
			pos.y = Mathf.Lerp(pos.y, target, Mathf.Min(FollowSpeed * ease * Time.deltaTime, 1f));
			pos.y = Mathf.Clamp(pos.y, target - MaxLead, target + MaxLead);
			pos.x = 0f;
			transform.position = pos;
		}
	}
}
