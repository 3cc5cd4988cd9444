/*
 * Draws a full-screen background and an icon with immediate-mode GUI, and while the left mouse
 * button is held inside the icon rectangle loads a different texture into the icon.
 */
using UnityEngine;

namespace IxvaLia
{
	class MenuTest : MonoBehaviour
	{
		Rect iconRect = new Rect(100,150,200,250);
			
		private Texture iconImage;
		private Texture BG;
		private Vector2 touchPos;
		
		// Use this for initialization
		private void Start()
		{
			iconImage = (Texture)Resources.Load("scratch_it_chest", typeof(Texture));
			BG = (Texture)Resources.Load("scratch_it_ticket", typeof(Texture));
		}
		
		private void OnGUI()
		{
			if (BG != null)		
				GUI.DrawTexture(Rect.MinMaxRect(0,0,Screen.width, Screen.height), BG);
			if ( iconImage != null )
				GUI.DrawTexture(iconRect, iconImage);
			
			if (Input.GetMouseButton(0))
			{
				touchPos = Input.mousePosition;
				
				// Mouse y counts up from the bottom while GUI rects count down from the top, so y
				// is flipped with Screen.height.
				if (touchPos.x < iconRect.xMax && touchPos.x > iconRect.xMin &&
					Screen.height - touchPos.y < iconRect.yMax && Screen.height - touchPos.y > iconRect.yMin)
					{
						iconImage = (Texture)Resources.Load("scratch_it_2500pts", typeof(Texture));
					}
			}
		}
	}
}
