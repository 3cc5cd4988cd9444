using UnityEngine;

/// What a sprite, a string of sprites and a group of sprites share.
public interface ISprite
{
	Vector2 Position { get; set; }
	Vector2 Origin { get; set; }
	Vector2 Scale { get; set; }
	float Rotation { get; set; }
	Color Color { get; set; }
	bool Visible { get; set; }
	void SetScale(float scale);
}

public enum SpriteEffects { None }

// The 2D framework's own namespace; StringInfo imports it, its types live in the global namespace.
namespace OMA2D { }
