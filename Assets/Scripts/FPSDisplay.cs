/*
 * Shows the frame rate: Update counts frames and elapsed time, and once a second or more has
 * passed it rewrites the text that Start created.
 */
using UnityEngine;
using System;

namespace IxvaLia
{
	class FPSDisplay : FontManager
	{
		StringInfo fpsText;

		float timeSinceLastUpdate = 0f;
		int frames = 0;

		void Start()
		{
			fpsText = CreateString(PointManager.CurrentPoints.ToString(), 0, TextAnchor.UpperLeft); 
			fpsText.Position = (Vector2.right * Screen.width) * 0.5f + (Vector2.up * Screen.height) * 0.5f;
			fpsText.Spacing = Vector2.right * -15 + Vector2.up * -10; 
		}

		void Update()
		{
			frames++;

			timeSinceLastUpdate += Time.deltaTime;

			if (timeSinceLastUpdate >= 1f)
			{
				// Dividing by the real elapsed time keeps the rate right when a frame overshoots
				// one second; 61 frames over 1.02 s shows 59.8.
				fpsText.Text = String.Format ("{0:0.0}", frames / timeSinceLastUpdate);
				timeSinceLastUpdate = 0;
				frames = 0;
			}
		}
	}
}
