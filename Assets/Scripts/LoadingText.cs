using UnityEngine;

namespace IxvaLia
{
	// The "Loading..." caption that slides with a menu's loading banner; sets itself up when added.
	public class LoadingText : FontManager
	{
		StringInfo caption;

		void Awake()
		{
			SpriteMaterial = (Material)Resources.Load("circlineMat", typeof(Material));
			CharacterMap = (TextAsset)Resources.Load("circline36", typeof(TextAsset));
			gameObject.layer = 13;
			CameraDrawOrder = 60;
			AutoUpdateMesh = true;
			Initialize();
			caption = CreateString("Loading...", 0, TextAnchor.MiddleCenter);
			caption.Spacing = Vector2.right*-20 + Vector2.up*(-10);
			caption.Scale = Constants.FontScale;
			caption.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			setX(-Screen.width);
		}

		// x is the caption's centre; it sits halfway down the banner (top H/3.4 + H/48, height H/1.7).
		public void setX(float x)
		{
			caption.Position = Vector2.right*x + Vector2.up*(Screen.height/1.7f + Screen.height/48f);
		}
	}
}
