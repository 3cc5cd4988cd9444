/*
 * Groups any ISprite objects, including other containers, so they can be moved, scaled, rotated,
 * tinted and shown as one. Add stores each sprite's offset, scale, rotation and colour relative to
 * the container. Each setter stores the container's value and then recomputes every child from its
 * stored local values. UpdateMount does the same for a single entry. Clear releases the children
 * and resets the container to its defaults.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpriteContainer : ISprite
{
	/// <summary>
	/// Holds only SpriteMountInfo entries, because Add is the only method that inserts into it.
	/// </summary>
	protected ArrayList mountedSprites;

	public int Count
	{
		get
		{
			return this.mountedSprites.Count;
		}
	}

	public SpriteContainer.SpriteMountInfo this[int index]
	{
		get
		{
			return this.mountedSprites[index] as SpriteContainer.SpriteMountInfo;
		}
	}

	public bool Visible
	{
		get
		{
			return this.m_visible;
		}
		set
		{
			this.m_visible = value;
			int i = 0;
			while (i < this.mountedSprites.Count)
			{
				SpriteContainer.SpriteMountInfo spriteMountInfo = (SpriteContainer.SpriteMountInfo)this.mountedSprites[i];
				spriteMountInfo.Sprite.Visible = this.m_visible;
				i++;
			}
		}
	}

	/// <summary>
	/// A child's world position is its local offset times the container scale, plus the container
	/// position. For example, local (2,1) at scale (3,3) with position (10,0) gives (16,3).
	/// </summary>
	public Vector2 Position
	{
		get
		{
			return this.m_position;
		}
		set
		{
			this.m_position = value;
			for (int i = 0; i < this.mountedSprites.Count; i++)
			{
				SpriteContainer.SpriteMountInfo spriteMountInfo = (SpriteContainer.SpriteMountInfo)this.mountedSprites[i];
				Vector2 vector = Vector2.zero;
				vector.x = spriteMountInfo.LocalPosition.x * this.m_scale.x;
				vector.y = spriteMountInfo.LocalPosition.y * this.m_scale.y;
				spriteMountInfo.Sprite.Position = vector + this.m_position;
			}
		}
	}

	/// <summary>
	/// The container has no origin of its own. Reads always return zero, and writes only log an
	/// error.
	/// </summary>
	public Vector2 Origin
	{
		get
		{
			return Vector2.zero;
		}
		set
		{
			Debug.LogError("SpriteContainer origin functionality not implemented!");
		}
	}

	public Color Color
	{
		get
		{
			return this.m_color;
		}
		set
		{
			this.m_color = value;
			int i = 0;
			while (i < this.mountedSprites.Count)
			{
				SpriteContainer.SpriteMountInfo spriteMountInfo = (SpriteContainer.SpriteMountInfo)this.mountedSprites[i];
				// Colours multiply per channel, so a white container leaves each child at its own
				// stored colour.
				spriteMountInfo.Sprite.Color = this.m_color * spriteMountInfo.LocalColor;
				i++;
			}
		}
	}

	/// <summary>
	/// Rotation is added to each child's own angle. Child offsets are not rotated about the
	/// container.
	/// </summary>
	public float Rotation
	{
		get
		{
			return this.m_rotation;
		}
		set
		{
			this.m_rotation = value;
			int i = 0;
			while (i < this.mountedSprites.Count)
			{
				SpriteContainer.SpriteMountInfo spriteMountInfo = (SpriteContainer.SpriteMountInfo)this.mountedSprites[i];
				spriteMountInfo.Sprite.Rotation = this.m_rotation + spriteMountInfo.LocalRotation;
				i++;
			}
		}
	}

	public Vector2 Scale
	{
		get
		{
			return this.m_scale;
		}
		// Offsets are stored unscaled, so a scale change must move the children as well as resize
		// them.
		set
		{
			this.m_scale = value;
			for (int i = 0; i < this.mountedSprites.Count; i++)
			{
				SpriteContainer.SpriteMountInfo spriteMountInfo = (SpriteContainer.SpriteMountInfo)this.mountedSprites[i];
				Vector2 vector = Vector2.zero;
				vector.x = this.m_scale.x * spriteMountInfo.LocalScale.x;
				vector.y = this.m_scale.y * spriteMountInfo.LocalScale.y;
				spriteMountInfo.Sprite.Scale = vector;
				vector.x = spriteMountInfo.LocalPosition.x * this.m_scale.x;
				vector.y = spriteMountInfo.LocalPosition.y * this.m_scale.y;
				spriteMountInfo.Sprite.Position = vector + this.m_position;
			}
		}
	}

	public void SetScale(float scale)
	{
		this.m_scale.x = (this.m_scale.y = scale);
		for (int i = 0; i < this.mountedSprites.Count; i++)
		{
			SpriteContainer.SpriteMountInfo spriteMountInfo = (SpriteContainer.SpriteMountInfo)this.mountedSprites[i];
			Vector2 vector = Vector2.zero;
			vector.x = this.m_scale.x * spriteMountInfo.LocalScale.x;
			vector.y = this.m_scale.y * spriteMountInfo.LocalScale.y;
			spriteMountInfo.Sprite.Scale = vector;
			vector.x = spriteMountInfo.LocalPosition.x * this.m_scale.x;
			vector.y = spriteMountInfo.LocalPosition.y * this.m_scale.y;
			spriteMountInfo.Sprite.Position = vector + this.m_position;
		}
	}

	public SpriteContainer()
	{
		this.mountedSprites = new ArrayList();
	}

	/// <summary>
	/// Call this after editing an entry's local values so the sprite picks up the container's
	/// current transform.
	/// </summary>
	public void UpdateMount(SpriteContainer.SpriteMountInfo sm)
	{
		sm.Sprite.Rotation = this.m_rotation + sm.LocalRotation;
		sm.Sprite.Color = this.m_color * sm.LocalColor;
		Vector2 vector = Vector2.zero;
		vector.x = this.m_scale.x * sm.LocalScale.x;
		vector.y = this.m_scale.y * sm.LocalScale.y;
		sm.Sprite.Scale = vector;
		vector.x = sm.LocalPosition.x * this.m_scale.x;
		vector.y = sm.LocalPosition.y * this.m_scale.y;
		sm.Sprite.Position = vector + this.m_position;
	}

	/// <summary>
	/// Reverses the Position and Scale mapping. For example, at position (10,0) and scale 2, a
	/// sprite at (14,2) gets local (2,1). A zero scale component would divide by zero. The colour
	/// is stored unchanged and is first tinted on the next Color set or UpdateMount.
	/// </summary>
	public SpriteContainer.SpriteMountInfo Add(ISprite s)
	{
		SpriteContainer.SpriteMountInfo spriteMountInfo = new SpriteContainer.SpriteMountInfo();
		spriteMountInfo.LocalPosition = s.Position - this.m_position;
		spriteMountInfo.LocalPosition.x /= this.m_scale.x;
		spriteMountInfo.LocalPosition.y /= this.m_scale.y;
		spriteMountInfo.LocalRotation = s.Rotation - this.m_rotation;
		spriteMountInfo.LocalScale = new Vector2(s.Scale.x / this.m_scale.x, s.Scale.y / this.m_scale.y);
		spriteMountInfo.LocalColor = s.Color;
		spriteMountInfo.Sprite = s;
		s.Visible = this.m_visible;
		this.mountedSprites.Add(spriteMountInfo);
		return spriteMountInfo;
	}

	/// <summary>
	/// Disposes sprite data, empties text and recursively clears nested containers. Other sprite
	/// types are only unmounted. Afterwards the container has no children and default state.
	/// </summary>
	public void Clear()
	{
		foreach (SpriteContainer.SpriteMountInfo spriteMountInfo in this.mountedSprites)
		{
			if (spriteMountInfo.Sprite is SpriteData)
			{
				((SpriteData)spriteMountInfo.Sprite).Dispose();
			}
			else if (spriteMountInfo.Sprite is StringInfo)
			{
				((StringInfo)spriteMountInfo.Sprite).Text = string.Empty;
			}
			else if (spriteMountInfo.Sprite is SpriteContainer)
			{
				((SpriteContainer)spriteMountInfo.Sprite).Clear();
			}
		}
		this.mountedSprites.Clear();
		this.m_position = Vector2.zero;
		this.m_scale.x = (this.m_scale.y = 1f);
		this.m_visible = true;
		this.m_color = Color.white;
		this.m_rotation = 0f;
	}

	protected bool m_visible = true;
	protected Vector2 m_position = Vector2.zero;
	protected Color m_color = Color.white;
	protected float m_rotation;
	protected Vector2 m_scale = new Vector2(1f, 1f);

	/// <summary>
	/// Child transform relative to the container, as captured by Add.
	/// </summary>
	public class SpriteMountInfo
	{
		public Vector2 LocalPosition;
		public Vector2 LocalScale;
		public float LocalRotation;
		public Color LocalColor;
		public ISprite Sprite;
	}
}
