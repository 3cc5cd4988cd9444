using UnityEngine;

namespace IxvaLia
{
	class MenuBG : SpriteManager
	{
		SpriteData BG;
		Rect BGRect = Rect.MinMaxRect(0, 0, 768, 1024);
        void Start()
        {
			BG = GetSprite(BGRect);
            BG.Position = Vector2.zero;
            BG.Size = Vector2.right * Screen.width + Vector2.up * Screen.height;
 
        }
	}

}
