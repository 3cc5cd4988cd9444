using UnityEngine;

namespace IxvaLia
{
	// Text for the scratch card and the pause menu; sets itself up when added, above the card (depth 57).
	public class MenuChanceText : FontManager
	{
		void Awake()
		{
			SpriteMaterial = Constants.TextMatBlack;
			CharacterMap = Constants.CharacterMap;
			gameObject.layer = 18;
			CameraDrawOrder = 58;
			AutoUpdateMesh = true;
			Initialize();
		}

		// pos is the text's centre.
		public StringInfo DisplayText(Vector2 pos, string text, float scale)
		{
			StringInfo info = CreateString(text, 0, TextAnchor.MiddleCenter);
			info.Position = pos;
			info.Spacing = Vector2.right*-20 + Vector2.up*(-10);
			info.Scale = Vector2.right*scale*Constants.FontScale.x + Vector2.up*scale*Constants.FontScale.y;
			info.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
			return info;
		}
	}
}
