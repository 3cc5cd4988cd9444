using UnityEngine;

namespace IxvaLia
{
	public class MenuShopText : FontManager {
		StringInfo pointSprite;


		void Start() {
			gameObject.layer = 4;
		}

		public StringInfo DisplayText( Vector2 pos, string text, Vector2 scale){
			pointSprite = CreateString(text, 0, TextAnchor.UpperLeft);
			pointSprite.Position = pos;
			pointSprite.Spacing = Vector2.right*-20 + Vector2.up*(-10);
			pointSprite.Scale = Vector2.right*scale.x*Constants.FontScale.x + Vector2.up*scale.y*Constants.FontScale.y;
			pointSprite.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);

			return pointSprite;
		}//DisplayText.
		
		public void Init(){
			Initialize ();
		}


	}
}
