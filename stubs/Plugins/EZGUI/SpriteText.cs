// Stand-in for EZGUI's SpriteText: a text sprite whose Text and character size are kept for whoever reads the screen.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public float characterSize = 1f;

	public string Text { get { return text; } set { text = value ?? ""; } }

	// EZGUI rebuilds its glyphs for the camera here; this stand-in's size is read live from characterSize.
	public void UpdateCamera() { }
}
