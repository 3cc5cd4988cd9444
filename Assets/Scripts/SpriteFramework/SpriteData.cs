using UnityEngine;

/// One textured quad in its manager's pixel space (origin top-left, y down), drawn through its own gObject.
public class SpriteData : ISprite
{
	public GameObject gObject;
	public Vector2[] meshUVs = new Vector2[4];

	private readonly SpriteManager manager;
	private readonly Vector3[] vertices = new Vector3[4];
	private readonly Color[] colors = new Color[4];
	private Mesh mesh;
	private Vector2 position, size, baseSize, scale = Vector2.one, origin;
	private float rotation, order, nextOrder;
	private Color color = Color.white;
	private bool visible, pooled, needsUpdate = true;
	private SpriteAnimation animation;
	private float frameRate, animationTime;
	private int frame;

	// The manager hands each sprite its four indices in its shared arrays; sprites draw through their own
	// 4-vertex gObject meshes instead, so the shared mesh stays blank and the shared arrays are not kept.
	public SpriteData(int v0, int v1, int v2, int v3, Vector3[] verts, Vector2[] uvs, Color[] cols, SpriteManager owner)
	{
		manager = owner;
	}

	public void UpdateReferences(Vector3[] verts, Vector2[] uvs, Color[] cols) { }

	public bool NeedsUpdate { get { return needsUpdate; } }
	public SpriteEffects Effects { get; set; }
	public Vector2 BaseSize { get { return baseSize; } }
	public Vector2 Position { get { return position; } set { position = value; Changed(); } }
	public Vector2 Size { get { return size; } set { size = value; Changed(); } }
	public Vector2 Scale { get { return scale; } set { scale = value; Changed(); } }
	public Vector2 Origin { get { return origin; } set { origin = value; Changed(); } }
	public float Rotation { get { return rotation; } set { rotation = value; Changed(); } }
	public Color Color { get { return color; } set { color = value; Changed(); } }

	/// Higher draws on top. It is the free pool's sort key, so a change made while pooled waits until the sprite is taken.
	public float Order
	{
		get { return order; }
		set { nextOrder = value; if (!pooled) { order = value; Changed(); } }
	}

	public bool Visible
	{
		get { return visible; }
		set { visible = value; if (gObject != null && gObject.renderer != null) gObject.renderer.enabled = value; Changed(); }
	}

	public void SetScale(float s) { Scale = new Vector2(s, s); }
	public void Rotate(float radians) { Rotation = rotation + radians; }

	public void Setup(float width, float height)
	{
		pooled = false;
		order = nextOrder;
		baseSize = size = new Vector2(width, height);
		Changed();
	}

	public void SetupBaseFrame(float uMin, float vTop, float uMax, float vBottom)
	{
		meshUVs[0] = new Vector2(uMin, vTop);
		meshUVs[1] = new Vector2(uMax, vTop);
		meshUVs[2] = new Vector2(uMax, vBottom);
		meshUVs[3] = new Vector2(uMin, vBottom);
		Changed();
	}

	/// Plays the frames of an animation made by SpriteManager.CreateAnimation, looping at framesPerSecond as
	/// PumpAnimations advances it; the sprite takes the animation's frame size and origin and shows its first frame.
	public void PlayAnimation(SpriteAnimation anim, float framesPerSecond)
	{
		animation = anim;
		frameRate = framesPerSecond;
		animationTime = 0f;
		frame = -1;
		size = anim.FrameSize;
		origin = anim.Origin;
		PumpAnimation(0f);
	}

	/// Advances the playing animation by time seconds and shows the frame it has reached.
	public void PumpAnimation(float time)
	{
		if (animation == null) return;
		animationTime += time;
		int f = (int)(animationTime * frameRate) % animation.FrameCount;
		if (f == frame) return;
		frame = f;
		animation.SelectFrame(f);
		animation.Frame.CopyTo(meshUVs, 0);
		Changed();
	}

	/// Stops the animation on the frame it shows.
	public void Stop() { animation = null; }

	public void Release()
	{
		pooled = true;
		origin = Vector2.zero;
		Changed();
	}

	public void Dispose()
	{
		if (!pooled) manager.ReleaseSprite(this);
	}

	/// Writes the quad (TL, TR, BR, BL) into the gObject's mesh: Position + R(Rotation)((corner - Origin) * Scale), z from Order.
	public void CalculateVertices()
	{
		float cos = Mathf.Cos(rotation), sin = Mathf.Sin(rotation);
		float z = Mathf.Clamp(-1000f + order * 0.1f, -1499f, -501f);
		for (int i = 0; i < 4; i++)
		{
			float x = ((i == 1 || i == 2 ? size.x : 0f) - origin.x) * scale.x;
			float y = ((i >= 2 ? size.y : 0f) - origin.y) * scale.y;
			vertices[i] = new Vector3(position.x + x * cos - y * sin, position.y + x * sin + y * cos, z);
			colors[i] = color;
		}
		if (gObject != null)
		{
			if (mesh == null)
			{
				mesh = gObject.GetComponent<MeshFilter>().mesh;
				mesh.vertices = vertices;
				mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
			}
			mesh.vertices = vertices;
			mesh.uv = meshUVs;
			mesh.colors = colors;
			gObject.renderer.enabled = visible;
		}
		needsUpdate = false;
	}

	private void Changed()
	{
		needsUpdate = true;
		manager.UpdateMesh();
	}
}
