/*
 * Builds menu shop text on a FontManager base: Start sets the object to layer 4, and DisplayText
 * creates an upper-left anchored string with fixed spacing, keeping only the latest one.
 */
using UnityEngine;

namespace IxvaLia
{
	public class MenuShopText : FontManager {
		StringInfo lastText;


		void Start() {
			gameObject.layer = 4;
		}

		public StringInfo DisplayText( Vector2 pos, string text, Vector2 scale){
			lastText = CreateString(text, 0, TextAnchor.UpperLeft);
			lastText.Position = pos;
			lastText.Spacing = Vector2.right*-20 + Vector2.up*(-10);
			// Each axis multiplies the caller's scale by the matching axis of Constants.FontScale.
			lastText.Scale = Vector2.right*scale.x*Constants.FontScale.x + Vector2.up*scale.y*Constants.FontScale.y;
			lastText.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);

			return lastText;
		}//DisplayText.
		
		public void Init(){
			Initialize ();
		}


	}
}
