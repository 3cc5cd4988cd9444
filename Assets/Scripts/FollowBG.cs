using UnityEngine;

namespace IxvaLia
{
	// A gameplay background that keeps up with the following camera (Follow 1: fixed on screen; less: parallax).
	public class FollowBG : MonoBehaviour
	{
		public float Follow = 1f;
		Transform cam;
		Vector3 offset;

		void Start()
		{
			((GUIDisplay)FindObjectOfType(typeof(GUIDisplay))).AddBG(this);
		}

		// Called by GUIDisplay each LateUpdate.
		public void CustomUpdate()
		{
			if (cam == null)
			{
				if (Constants.Player == null || Constants.Player.MyCam == null)
					return;
				cam = Constants.Player.MyCam.transform;
				offset = transform.position - cam.position*Follow;
			}
			transform.position = cam.position*Follow + offset;
		}
	}
}
