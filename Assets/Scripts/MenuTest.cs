using UnityEngine;

namespace IxvaLia
{
	class MenuTest : MonoBehaviour
	{
		Rect icon1 = new Rect(100,150,200,250);
			
		private Texture img1;
		private Texture BG;
		private Vector2 touchPos;
		
		// Use this for initialization
		private void Start()
		{
			img1 = (Texture)Resources.Load("scratch_it_chest", typeof(Texture));
			BG = (Texture)Resources.Load("scratch_it_ticket", typeof(Texture));
		}
		
		private void OnGUI()
		{
			if (BG != null)		
				GUI.DrawTexture(Rect.MinMaxRect(0,0,Screen.width, Screen.height), BG);
			if ( img1 != null )
				GUI.DrawTexture(icon1, img1);
			
			if (Input.GetMouseButton(0))
			{
				touchPos = Input.mousePosition;
				
				if (touchPos.x < icon1.xMax && touchPos.x > icon1.xMin &&
					Screen.height - touchPos.y < icon1.yMax && Screen.height - touchPos.y > icon1.yMin)
					{
						img1 = (Texture)Resources.Load("scratch_it_2500pts", typeof(Texture));
					}
			}
		}
	}
}
