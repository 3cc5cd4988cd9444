// Stand-in for EZGUI's UIButton: a sprite button of a size and tint; Press() is a tap.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public Color Color = Color.white;
}
