using UnityEngine;
using System;

namespace IxvaLia
{
	class FPSDisplay : FontManager
	{
		StringInfo pointsSprite;

		float timeSinceLastUpdate = 0f;
		int frames = 0;

		void Start()
		{
			pointsSprite = CreateString(PointManager.CurrentPoints.ToString(), 0, TextAnchor.UpperLeft); 
			pointsSprite.Position = (Vector2.right * Screen.width) * 0.5f + (Vector2.up * Screen.height) * 0.5f;
			pointsSprite.Spacing = Vector2.right * -15 + Vector2.up * -10; 
		}

		void Update()
		{
			frames++;

			timeSinceLastUpdate += Time.deltaTime;

			if (timeSinceLastUpdate >= 1f)
			{
				pointsSprite.Text = String.Format ("{0:0.0}", frames / timeSinceLastUpdate);
				timeSinceLastUpdate = 0;
				frames = 0;
			}
		}
	}
}
