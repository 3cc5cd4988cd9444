// Stand-in for EZGUI's UIManager: turns touches into taps on the EZGUI control under them, as its camera raycast does.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	AutoSpriteControlBase pressed;

	// A tap (EZGUI's default): the control pressed is invoked when the touch is released over it.
	void Update()
	{
		if (Input.touchCount == 0) return;
		Touch t = Input.GetTouch(0);
		if (t.phase == TouchPhase.Began) pressed = Hit(t.position);
		else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
		{
			AutoSpriteControlBase c = pressed;
			pressed = null;
			if (c != null && t.phase == TouchPhase.Ended && Hit(t.position) == c) c.Press();
		}
	}

	// The active control whose rectangle (width x height about its position) holds the screen point, as seen by a
	// camera that draws its layer; where controls overlap, the one nearest that camera.
	static AutoSpriteControlBase Hit(Vector2 point)
	{
		AutoSpriteControlBase best = null;
		float nearest = float.MaxValue;
		foreach (Camera cam in Camera.allCameras)
			foreach (AutoSpriteControlBase c in FindObjectsOfType<AutoSpriteControlBase>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy || (cam.cullingMask & 1 << c.gameObject.layer) == 0) continue;
				Vector3 a = cam.WorldToScreenPoint(c.transform.TransformPoint(new Vector3(-c.width / 2f, -c.height / 2f, 0f)));
				Vector3 b = cam.WorldToScreenPoint(c.transform.TransformPoint(new Vector3(c.width / 2f, c.height / 2f, 0f)));
				if (a.z <= 0f || a.z >= nearest) continue;
				if (point.x < Mathf.Min(a.x, b.x) || point.x > Mathf.Max(a.x, b.x) || point.y < Mathf.Min(a.y, b.y) || point.y > Mathf.Max(a.y, b.y)) continue;
				best = c;
				nearest = a.z;
			}
		return best;
	}
}
