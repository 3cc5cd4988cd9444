using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SpriteFrameworkTests
{
	// Builds a one-object scene holding a manager set up as the inspector would (InitializeOnAwake, atlas, font map).
	static T Scene<T>() where T : SpriteManager
	{
		Engine.Reset(0);
		T m = null;
		Engine.SceneBuilder = name =>
		{
			m = new GameObject("x").AddComponent<T>();
			m.InitializeOnAwake = true;
			m.SpriteMaterial = (Material)Resources.Load("circlineMat", typeof(Material));
			FontManager f = m as FontManager;
			if (f != null) f.CharacterMap = (TextAsset)Resources.Load("circline36", typeof(TextAsset));
			return true;
		};
		Engine.LoadScene("test");
		Engine.Frame();
		return m;
	}

	static Vector3[] Quad(SpriteData s) { return s.gObject.GetComponent<MeshFilter>().mesh.vertices; }

	static Rect[] FontMap()
	{
		var r = new BinaryReader(new MemoryStream(((TextAsset)Resources.Load("circline36", typeof(TextAsset))).bytes));
		Assert.Equal(1, r.ReadInt32());
		var map = new Rect[r.ReadInt32()];
		for (int i = 0; i < map.Length; i++) map[i] = new Rect(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
		return map;
	}

	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.01f, expected + 0.01f); }

	[Fact]
	public void PoolHandsOutLowestOrderFirstAndGrowsByFive()
	{
		var m = Scene<SpriteManager>();
		var got = new List<SpriteData>();
		for (int i = 0; i < 6; i++) got.Add(m.GetSprite(new Rect(0, 0, 8, 8)));
		for (int i = 0; i < 6; i++) Assert.Equal(i, got[i].Order);
		Assert.Equal(11, m.transform.childCount); // 10 sprites after one growth, plus the camera
		m.ReleaseSprite(got[4]);
		m.ReleaseSprite(got[1]);
		Assert.Same(got[1], m.GetSprite(new Rect(0, 0, 8, 8)));
		Assert.Same(got[4], m.GetSprite(new Rect(0, 0, 8, 8)));
		Assert.Equal(6f, m.GetSprite(new Rect(0, 0, 8, 8)).Order);
	}

	[Fact]
	public void OrderChangedWhilePooledKeepsThePoolSorted()
	{
		var m = Scene<SpriteManager>();
		SpriteData a = m.GetSprite(new Rect(0, 0, 8, 8)), b = m.GetSprite(new Rect(0, 0, 8, 8));
		a.Order = -2; b.Order = -1;
		m.ReleaseSprite(b);
		m.ReleaseSprite(a);
		b.Order = -5;
		var first = m.GetSprite(new Rect(0, 0, 8, 8));
		Assert.Same(a, first);
		Assert.True(first.Order <= b.Order);
		Assert.Same(b, m.GetSprite(new Rect(0, 0, 8, 8)));
		Assert.Equal(-5f, b.Order);
	}

	[Fact]
	public void ReleasedSpriteIsHiddenAndDisposeReturnsItOnce()
	{
		var m = Scene<SpriteManager>();
		var s = m.GetSprite(new Rect(0, 0, 8, 8));
		Engine.Frame();
		Assert.True(s.gObject.renderer.enabled);
		s.Dispose();
		s.Dispose();
		Engine.Frame();
		Assert.False(s.gObject.renderer.enabled);
		Assert.Same(s, m.GetSprite(new Rect(0, 0, 8, 8)));
		Assert.NotSame(s, m.GetSprite(new Rect(0, 0, 8, 8)));
	}

	[Fact]
	public void TextureToUVAndAnimationFramesUseTopDownTexels()
	{
		var m = Scene<SpriteManager>();
		var r = new Rect(256, 0, 512, 256);
		m.TextureToUV(ref r);
		Near(0.25f, r.x); Near(1f, r.y); Near(0.5f, r.width); Near(-0.25f, r.height);
		var a = m.CreateAnimation(new Rect(0, 512, 256, 128), 2, 1, 1, 1, Vector2.zero);
		Assert.Equal(4, a.Animation.Length);
		a.SelectFrame(0);
		Near(0.125f, a.Frame[0].x); Near(0.5f, a.Frame[0].y);
		Near(0.25f, a.Frame[2].x); Near(0.375f, a.Frame[2].y);
		Near(0.25f, a.Frame[1].x); Near(0.5f, a.Frame[1].y);
		Near(0.125f, a.Frame[3].x); Near(0.375f, a.Frame[3].y);
	}

	[Fact]
	public void QuadLiesInPixelSpaceSeenByTheManagersCamera()
	{
		var m = Scene<SpriteManager>();
		var low = m.GetSprite(new Rect(0, 0, 10, 20));
		var high = m.GetSprite(new Rect(0, 0, 10, 20));
		low.Position = new Vector2(100, 50);
		high.Position = new Vector2(100, 50);
		low.Order = 3; high.Order = 40;
		Engine.Frame();
		Vector3[] q = Quad(low);
		Near(100, q[0].x); Near(50, q[0].y); Near(110, q[2].x); Near(70, q[2].y);
		Camera cam = m.transform.FindChild("Camera").GetComponent<Camera>();
		Vector3 sLow = cam.WorldToScreenPoint(q[0]), sHigh = cam.WorldToScreenPoint(Quad(high)[0]);
		Near(100, sLow.x); Near(Screen.height - 50, sLow.y);
		Assert.InRange(sHigh.z, 0.1f, sLow.z - 0.1f); // higher Order is nearer the camera, both inside its clip range
		Assert.InRange(sLow.z, 0.1f, 1000f);
		low.Rotate(Mathf.PI / 2);
		Engine.Frame();
		q = Quad(low);
		Near(100, q[0].x); Near(50, q[0].y); Near(80, q[2].x); Near(60, q[2].y);
	}

	[Fact]
	public void FontMapHasOneFontOfDistinctGlyphsFromBangToTilde()
	{
		Engine.Reset(0);
		Rect[] map = FontMap();
		Assert.Equal('~' - '!' + 1, map.Length);
		for (int i = 0; i < map.Length; i++)
		{
			Assert.True(map[i].xMin >= 0 && map[i].xMax <= 1024 && map[i].yMin >= 0 && map[i].yMax + 12 <= 1024);
			for (int j = 0; j < i; j++) // apart even with the game's character offset (0, 2, 0, 12)
				Assert.False(map[i].xMin < map[j].xMax && map[j].xMin < map[i].xMax && map[i].yMin < map[j].yMax + 12 && map[j].yMin < map[i].yMax + 12);
		}
	}

	[Theory]
	[InlineData(TextAnchor.UpperLeft, 0f, 0f)]
	[InlineData(TextAnchor.UpperCenter, 0.5f, 0f)]
	[InlineData(TextAnchor.UpperRight, 1f, 0f)]
	[InlineData(TextAnchor.MiddleLeft, 0f, 0.5f)]
	[InlineData(TextAnchor.MiddleCenter, 0.5f, 0.5f)]
	[InlineData(TextAnchor.MiddleRight, 1f, 0.5f)]
	[InlineData(TextAnchor.LowerLeft, 0f, 1f)]
	[InlineData(TextAnchor.LowerCenter, 0.5f, 1f)]
	[InlineData(TextAnchor.LowerRight, 1f, 1f)]
	public void StringLaysOutLinesAroundItsAnchor(TextAnchor anchor, float fx, float fy)
	{
		var f = Scene<FontManager>();
		Rect[] map = FontMap();
		StringInfo s = f.CreateString("AB\nC", 0, anchor);
		s.Position = new Vector2(300, 400);
		s.Scale = new Vector2(0.5f, 0.5f);
		Engine.Frame();
		Rect A = map['A' - 33], B = map['B' - 33], C = map['C' - 33];
		Vector2 size = s.OverallSize.OverallSize;
		Near(A.width + B.width + 4, size.x);
		Near(A.height + C.height, size.y);
		var tl = new Dictionary<char, Vector3>();
		for (int i = 0; i < f.transform.childCount; i++)
		{
			GameObject go = f.transform.GetChild(i).gameObject;
			if (go.GetComponent<MeshFilter>() == null || !go.renderer.enabled) continue;
			Mesh mesh = go.GetComponent<MeshFilter>().mesh;
			for (int g = 0; g < map.Length; g++)
				if (Math.Abs(mesh.uv[0].x * 1024 - map[g].x) < 0.5f && Math.Abs((1 - mesh.uv[0].y) * 1024 - map[g].y) < 0.5f)
					tl[(char)(g + 33)] = mesh.vertices[0];
		}
		Assert.Equal(3, tl.Count);
		float lineC = C.width + 2;
		Near(300 - fx * size.x * 0.5f, tl['A'].x); Near(400 - fy * size.y * 0.5f, tl['A'].y);
		Near(tl['A'].x + (A.width + 2) * 0.5f, tl['B'].x); Near(tl['A'].y, tl['B'].y);
		Near(300 - fx * lineC * 0.5f, tl['C'].x); Near(tl['A'].y + A.height * 0.5f, tl['C'].y);
	}

	[Fact]
	public void StringWrapsAtASpaceKeepsItsLayerAndItsOrderIsTheFirstCharactersOrder()
	{
		var f = Scene<FontManager>();
		StringInfo s = f.CreateString("AB CD\nEF", 0, TextAnchor.UpperLeft);
		s.MaxLineWidth = 1; // the first line overflows at C: it breaks at its space
		Assert.Equal("AB\nCD\nEF", s.Text);
		Assert.Equal(3, s.OverallSize.LineSizes.Length);
		StringInfo t = f.CreateString("", 0, TextAnchor.UpperLeft);
		t.Layer = 4;
		t.Text = " GH";
		t.Order = 7;
		Assert.Equal(7f, t.Order);
		Assert.Equal(2, Enumerable.Range(0, f.transform.childCount).Count(i => f.transform.GetChild(i).gameObject.layer == 4));
		t.Text = "";
		Assert.Equal(0f, t.Order);
	}

	[Fact]
	public void ShopCaptionMeasuresWithTheShippedMap()
	{
		var f = Scene<FontManager>();
		StringInfo s = f.CreateString("SP: 100", 0, TextAnchor.UpperLeft);
		s.Spacing = new Vector2(-20, -10);
		s.CharacterOffset = Rect.MinMaxRect(0, 2, 0, 12);
		Near(117, s.OverallSize.OverallSize.x);
		Near(44, s.OverallSize.OverallSize.y);
	}

	[Fact]
	public void SortedSpriteListReturnsByOrder()
	{
		var m = Scene<SpriteManager>();
		var list = new SortedSpriteList();
		float[] orders = { 3, 1, 5, 1, 4 };
		foreach (float o in orders) { var s = m.GetSprite(new Rect(0, 0, 1, 1)); s.Order = o; list.Push(s); }
		Assert.Equal(5, list.Count);
		Assert.Equal(5f, list.GetLast().Order);
		var got = new List<float>();
		while (list.HasSprites) got.Add(list.GetFirst().Order);
		Assert.Equal(new float[] { 1, 1, 3, 4 }, got);
		Assert.Equal(0, list.Count);
	}

	[Fact]
	public void TweenerPumpsToTheEndThenFreesTheTween()
	{
		var m = Scene<SpriteManager>();
		var s = m.GetSprite(new Rect(0, 0, 8, 8));
		var tw = new SpriteTweener(2);
		int done = 0;
		tw.Translate(s, new Vector2(0, 0), new Vector2(100, 40), 0.5f, 1f, Easing.Mode.None, () => done++);
		tw.Pump(0.25f);
		Near(0, s.Position.x);
		tw.Pump(0.75f);
		Near(50, s.Position.x); Near(20, s.Position.y);
		Assert.Equal(1, tw.ActiveTweenCount);
		tw.Pump(0.6f);
		Near(100, s.Position.x);
		Assert.Equal(1, done);
		Assert.Equal(0, tw.ActiveTweenCount);
		Assert.Equal(2, tw.FreeTweenCount);
	}

	[Fact]
	public void ReferenceFinishesAndStopsItsTweens()
	{
		var m = Scene<SpriteManager>();
		var s = m.GetSprite(new Rect(0, 0, 8, 8));
		var tw = new SpriteTweener(3);
		var r = new SpriteTweenReference();
		int done = 0;
		float last = -1;
		tw.Color(s, Color.white, Color.black, 2f, Easing.Mode.None, () => done++, r);
		tw.Custom(0f, 2f, () => done += 10, r, t => last = t);
		tw.Pump(1f);
		Near(0.5f, s.Color.r); Near(0.5f, last);
		r.Finish();
		Near(0f, s.Color.r); Near(1f, last);
		Assert.Equal(11, done);
		Assert.Equal(3, tw.FreeTweenCount);
		tw.Scale(s, 1f, 3f, 1f, Easing.Mode.None, () => done++, r);
		tw.Pump(0.5f);
		r.Stop();
		tw.Pump(1f);
		Near(2f, s.Scale.x);
		Assert.Equal(11, done);
		Assert.Equal(0, tw.ActiveTweenCount);
	}

	[Fact]
	public void PumpAnimationsStepsAPlayingSpriteThroughItsFramesUntilStopped()
	{
		var m = Scene<SpriteManager>();
		var s = m.GetSprite(new Rect(0, 0, 8, 8));
		var still = m.GetSprite(new Rect(0, 0, 8, 8));
		// Frames 1-5 of a sheet of 4 x 2 frames of 64 px (a 1024 px texture).
		var a = m.CreateAnimation(new Rect(0, 0, 256, 128), 4, 2, 1, 5, new Vector2(32, 64));
		s.PlayAnimation(a, 10f);
		Assert.Equal(new Vector2(64, 64), s.Size);
		Assert.Equal(new Vector2(32, 64), s.Origin);
		Near(64 / 1024f, s.meshUVs[0].x); Near(1f, s.meshUVs[0].y);
		m.PumpAnimations(0.25f);
		Near(192 / 1024f, s.meshUVs[0].x); Near(256 / 1024f, s.meshUVs[2].x);
		m.PumpAnimations(0.15f);
		Near(64 / 1024f, s.meshUVs[0].x); Near(1f - 64 / 1024f, s.meshUVs[0].y); Near(1f - 128 / 1024f, s.meshUVs[2].y);
		Engine.Frame();
		Assert.Equal(s.meshUVs[0], s.gObject.GetComponent<MeshFilter>().mesh.uv[0]);
		m.PumpAnimations(0.1f); // loops back to the first frame
		Near(64 / 1024f, s.meshUVs[0].x); Near(1f, s.meshUVs[0].y);
		Near(0f, still.meshUVs[0].x); Near(8 / 1024f, still.meshUVs[2].x);
		s.Stop();
		m.PumpAnimations(0.25f);
		Near(64 / 1024f, s.meshUVs[0].x);
		s.PlayAnimation(a, 10f);
		m.ReleaseSprite(s); // a released sprite is not animated in the pool
		m.PumpAnimations(0.25f);
		Near(64 / 1024f, s.meshUVs[0].x);
	}

	[Fact]
	public void ContainerCarriesItsMountsAndClearReturnsThemToThePool()
	{
		var m = Scene<SpriteManager>();
		SpriteData a = m.GetSprite(new Rect(0, 0, 8, 8)), b = m.GetSprite(new Rect(0, 0, 8, 8));
		a.Position = new Vector2(10, 20);
		b.Color = new Color(1f, 0.5f, 1f, 1f);
		b.Rotation = 0.5f;
		var c = new SpriteContainer();
		c.Position = new Vector2(100, 100);
		c.Add(a);
		c.Add(b);
		Assert.Equal(2, c.Count);
		Assert.Equal(new Vector2(-90, -80), c[0].LocalPosition);
		c.Position = new Vector2(200, 100);
		Assert.Equal(new Vector2(110, 20), a.Position);
		c.SetScale(2f);
		Assert.Equal(new Vector2(20, -60), a.Position);
		Assert.Equal(new Vector2(2, 2), a.Scale);
		c.Color = new Color(0.5f, 1f, 1f, 1f);
		Near(0.5f, b.Color.r); Near(0.5f, b.Color.g);
		c.Rotation = 1f;
		Near(1.5f, b.Rotation);
		c.Visible = false;
		Assert.False(a.Visible || b.Visible);
		c.Clear();
		Assert.Equal(0, c.Count);
		Assert.Equal(Vector2.zero, c.Position);
		Assert.Same(a, m.GetSprite(new Rect(0, 0, 8, 8)));
		Assert.Same(b, m.GetSprite(new Rect(0, 0, 8, 8)));
	}

	[Fact]
	public void TweenerWithNoFreeTweenSetsTheEndAtOnce()
	{
		var m = Scene<SpriteManager>();
		var said = new List<string>();
		Engine.Output = said.Add;
		var s = m.GetSprite(new Rect(0, 0, 8, 8));
		var tw = new SpriteTweener(1);
		tw.Origin(s, Vector2.zero, new Vector2(4, 8), 0f, 1f, Easing.Mode.None, null);
		tw.Translate(s, new Vector2(50, 0), 1f, Easing.Mode.None, null);
		Assert.Equal(new Vector2(50, 0), s.Position);
		Assert.Contains(said, l => l.Contains("no free tweens"));
		tw.Pump(0.5f);
		Near(2f, s.Origin.x); Near(4f, s.Origin.y);
		Assert.Equal(1, tw.ActiveTweenCount);
		int done = 0; // a finish callback may chain a tween into the slot it frees
		tw.Pump(0.5f);
		tw.Translate(s, new Vector2(9, 0), 1f, Easing.Mode.None, () => tw.Translate(s, new Vector2(20, 0), 1f, Easing.Mode.None, () => done++));
		tw.Pump(1f);
		tw.Pump(1f);
		Near(20f, s.Position.x);
		Assert.Equal(1, done);
	}

	[Fact]
	public void MathHelperTurnsTheShortWayAndWrapsAngles()
	{
		Near(-MathHelper.HalfPi, MathHelper.WrapAnglePi(3 * MathHelper.HalfPi));
		Near(MathHelper.HalfPi, MathHelper.WrapAnglePi(-7 * MathHelper.HalfPi));
		Near(3.1f, MathHelper.TurnToFace(3f, -3f, 0.1f)); // across pi, not back through 0
		Near(0.25f, MathHelper.TurnToFace(0f, 1f, 0.25f));
		Near(MathHelper.HalfPi, MathHelper.TurnToFace(new Vector2(1, 1), new Vector2(1, 5), 0f, 10f));
		Near(3f + (-5.5f + MathHelper.TwoPi) * 0.5f - MathHelper.TwoPi, MathHelper.TurnToFaceLerp(3f, -2.5f, 0.5f));
		var v = new Vector2(1, 0);
		MathHelper.RotateVector(ref v, MathHelper.HalfPi);
		Near(0f, v.x); Near(1f, v.y);
		Assert.Equal(new Vector2(0.6f, 0.8f), MathHelper.Normalize(new Vector2(3, 4)));
		Assert.Equal(3, MathHelper.Clamp(5, 0, 3));
		Assert.Equal(0, MathHelper.Clamp(-1, 0, 3));
	}

	[Theory]
	[InlineData(5f, 3f, 3f)]   // beside the segment
	[InlineData(-4f, 3f, 5f)]  // before its first end
	[InlineData(13f, 4f, 5f)]  // past its second end
	public void DistanceToASegmentIsToItsNearestPoint(float x, float y, float expected)
	{
		Near(expected, MathHelper.DistanceBetweenPointAndLineSegment(new Vector2(x, y), Vector2.zero, new Vector2(10, 0)));
	}
}
