using UnityEngine;
using System.Collections.Generic;

public delegate void TweenFinishedEventDelegate();
public delegate void CustomTweenHandlerDelegate(float t);

public enum SpriteTweenType { ColorChange, Scale, Origin, Translate, Custom }
public enum SpriteTweenEasing { Global }

public static class Easing
{
	public enum Mode { None }

	/// Eased progress for progress t in 0..1; None is the only mode the game uses and is linear.
	public static float Ease(Mode mode, float t) { return t; }
}

/// One running change of a sprite's colour, scale, origin or position (or a custom handler) over time.
public class SpriteTween
{
	public bool IsActive;
	public Vector4 ValueStart, ValueEnd;
	public TweenFinishedEventDelegate FinishEvent;
	public SpriteTweenReference Reference;

	float delay, duration, elapsed;
	Easing.Mode ease;
	SpriteTweenType type;
	ISprite sprite;
	CustomTweenHandlerDelegate custom;

	public float TimeLeft { get { return delay + duration - elapsed; } }

	public void Reset(float delay, float duration, Easing.Mode ease, SpriteTweenEasing scope, SpriteTweenType type, ISprite sprite, TweenFinishedEventDelegate finish, SpriteTweenReference sRef, CustomTweenHandlerDelegate custom)
	{
		this.delay = delay; this.duration = duration; this.ease = ease; this.type = type;
		this.sprite = sprite; this.custom = custom;
		FinishEvent = finish;
		Reference = sRef;
		elapsed = 0f;
	}

	/// Advances by dt and applies the value; false once the tween has reached its end.
	public bool Update(float dt)
	{
		elapsed += dt;
		if (elapsed < delay) return true;
		float p = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
		float e = Easing.Ease(ease, p);
		Vector4 v = ValueStart + (ValueEnd - ValueStart) * e;
		switch (type)
		{
		case SpriteTweenType.ColorChange: sprite.Color = new Color(v.x, v.y, v.z, v.w); break;
		case SpriteTweenType.Scale: sprite.Scale = new Vector2(v.x, v.y); break;
		case SpriteTweenType.Origin: sprite.Origin = new Vector2(v.x, v.y); break;
		case SpriteTweenType.Translate: sprite.Position = new Vector2(v.x, v.y); break;
		case SpriteTweenType.Custom: custom(e); break;
		}
		return p < 1f;
	}
}

/// A caller's handle on the tweens started with it: Finish jumps them to their end, Stop drops them where they are.
public class SpriteTweenReference
{
	readonly List<SpriteTween> tweens = new List<SpriteTween>();
	readonly List<SpriteTweener> owners = new List<SpriteTweener>();

	public void Bind(SpriteTweener owner, SpriteTween t) { owners.Add(owner); tweens.Add(t); }

	public void Unbind(SpriteTween t)
	{
		int i = tweens.IndexOf(t);
		if (i >= 0) { tweens.RemoveAt(i); owners.RemoveAt(i); }
	}

	public void Finish() { while (tweens.Count > 0) owners[0].Finish(tweens[0]); }
	public void Stop() { while (tweens.Count > 0) owners[0].Retire(tweens[0]); }
}
