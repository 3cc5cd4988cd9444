/*
 * Animates sprite properties from a fixed pool of reusable tween objects. The constructor creates
 * every SpriteTween up front and queues them as free. Each Color, Scale, Origin, Translate or
 * Custom call takes one from the queue, sets the sprite to the start value at once, stores start
 * and end values in the tween and resets it. Pump must be called with the elapsed time to advance
 * the active tweens, and it returns finished ones to the queue before firing their finish
 * callback. When the pool is empty a call logs an error and jumps straight to the end value.
 */
using UnityEngine;
using System.Collections;

public class SpriteTweener
{
	/// <summary>
	/// Pool size fixed at construction; Pump scans this many slots on each call.
	/// </summary>
	int maxTweenCount;
	/// <summary>
	/// Every tween, active or free, so Pump can reach them by index.
	/// </summary>
	SpriteTween[] tweens;
	/// <summary>
	/// Free tweens waiting for reuse; it never holds an active one, since Retire only enqueues
	/// tweens it has just deactivated.
	/// </summary>
	Queue freeTweens;
	/// <summary>
	/// Always equals maxTweenCount minus freeTweens.Count: with 3 slots and 2 running, this is 2
	/// and FreeTweenCount is 1.
	/// </summary>
	int activeTweenCount;

	public int ActiveTweenCount { get { return activeTweenCount; } }
	public int FreeTweenCount { get { return freeTweens.Count; } }

	/// <summary>
	/// Takes the next free tween and marks it active, or returns false with a null tween when the
	/// pool is exhausted.
	/// </summary>
	bool GetFreeTween( out SpriteTween tween )
	{
		tween = null;

		if( freeTweens.Count == 0 )
		{
			return false;
		}

		tween = (SpriteTween)freeTweens.Dequeue();
		tween.IsActive = true;
		++activeTweenCount;

		return true;
	}

	/// <summary>
	/// Ends a tween early: an Update with all the remaining time moves the sprite to its end value,
	/// the finish event runs once and is cleared, and then the tween goes back to the pool.
	/// </summary>
	internal void Finish( SpriteTween t )
	{
		t.Update( t.TimeLeft );
		if( t.FinishEvent != null ) { t.FinishEvent(); t.FinishEvent = null; }
		Retire( t );
	}

	internal void Retire( SpriteTween t )
	{
		// The IsActive check makes a repeated Retire harmless, so a tween is never queued twice
		// and the active count never drops below the true number.
		if( t.IsActive )
		{
			t.IsActive = false;

			// Detaches the reference so it no longer points at a slot that another animation may
			// reuse.
			if( t.Reference != null )
			{
				t.Reference.Unbind( t );
				t.Reference = null;
			}

			freeTweens.Enqueue( t );
			--activeTweenCount;
		}
	}

	public SpriteTweener( int maxTweens )
	{
		maxTweenCount = maxTweens;
		tweens = new SpriteTween[ maxTweenCount ];
		freeTweens = new Queue( maxTweenCount );

		for( int i = 0; i < maxTweenCount; ++i )
		{
			tweens[ i ] = new SpriteTween();
			freeTweens.Enqueue( tweens[ i ] );
		}
	}

	/// <summary>
	/// The shorter overloads use the sprite's current color as the start, zero delay and no
	/// reference.
	/// </summary>
	public void Color( ISprite sprite, Color end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Color( sprite, sprite.Color, end, 0.0f, duration, ease, finishDelegate, null ); }
	public void Color( ISprite sprite, Color end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef ) { Color( sprite, sprite.Color, end, 0.0f, duration, ease, finishDelegate, sRef ); }
	public void Color( ISprite sprite, Color start, Color end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Color( sprite, start, end, 0.0f, duration, ease, finishDelegate, null ); }
	public void Color( ISprite sprite, Color start, Color end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef ) { Color( sprite, start, end, 0.0f, duration, ease, finishDelegate, sRef ); }
	public void Color( ISprite sprite, Color start, Color end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef )
	{
		SpriteTween tween;
		if( GetFreeTween( out tween ) )
		{
			// The sprite takes the start value at once, so it shows that value during any delay
			// before the tween moves it.
			sprite.Color = start;

			// Color channels are stored as x=r, y=g, z=b, w=a in the tween's start and end values.
			tween.ValueStart.x = start.r;
			tween.ValueStart.y = start.g;
			tween.ValueStart.z = start.b;
			tween.ValueStart.w = start.a;
			tween.ValueEnd.x = end.r;
			tween.ValueEnd.y = end.g;
			tween.ValueEnd.z = end.b;
			tween.ValueEnd.w = end.a;

			tween.Reset( delay, duration, ease, SpriteTweenEasing.Global, SpriteTweenType.ColorChange, sprite, finishDelegate, sRef, null );
	
			if( sRef != null ) { sRef.Bind( this, tween ); }
		}
		else
		{
			Debug.LogError( "Could not begin animation... no free tweens." );
			// With no free tween the sprite jumps to the end value, and the finish delegate is not
			// called.
			sprite.Color = end;
		}
	}

	public void Scale( ISprite sprite, Vector2 start, Vector2 end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Scale( sprite, start, end, 0.0f, duration, ease, finishDelegate, null ); }
	public void Scale( ISprite sprite, Vector2 start, Vector2 end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef ) { Scale( sprite, start, end, 0.0f, duration, ease, finishDelegate, sRef ); }
	public void Scale( ISprite sprite, Vector2 start, Vector2 end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef )
	{
		SpriteTween tween;
		if( GetFreeTween( out tween ) )
		{
			sprite.Scale = start;

			tween.ValueStart.x = start.x;
			tween.ValueStart.y = start.y;
			tween.ValueEnd.x = end.x;
			tween.ValueEnd.y = end.y;

			tween.Reset( delay, duration, ease, SpriteTweenEasing.Global, SpriteTweenType.Scale, sprite, finishDelegate, sRef, null );
	
			if( sRef != null ) { sRef.Bind( this, tween ); }
		}
		else
		{
			Debug.LogError( "Could not begin animation... no free tweens." );
			sprite.Scale = end;
		}
	}

	public void Scale( ISprite sprite, float start, float end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Scale( sprite, start, end, 0.0f, duration, ease, finishDelegate, null ); }
	public void Scale( ISprite sprite, float start, float end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Scale( sprite, start, end, delay, duration, ease, finishDelegate, null ); }
	public void Scale( ISprite sprite, float start, float end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef ) { Scale( sprite, start, end, 0.0f, duration, ease, finishDelegate, sRef ); }
	/// <summary>
	/// Uniform scale: the same float goes to both axes, so a tween from 0.5 to 2 runs from
	/// (0.5,0.5) to (2,2).
	/// </summary>
	public void Scale( ISprite sprite, float start, float end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef )
	{
		SpriteTween tween;
		if( GetFreeTween( out tween ) )
		{
			sprite.SetScale( start );

			tween.ValueStart.x = start;
			tween.ValueStart.y = start;
			tween.ValueEnd.x = end;
			tween.ValueEnd.y = end;

			tween.Reset( delay, duration, ease, SpriteTweenEasing.Global, SpriteTweenType.Scale, sprite, finishDelegate, sRef, null );
	
			if( sRef != null ) { sRef.Bind( this, tween ); }
		}
		else
		{
			Debug.LogError( "Could not begin animation... no free tweens." );
			sprite.SetScale( end );
		}
	}

	public void Origin( ISprite sprite, Vector2 start, Vector2 end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Origin( sprite, start, end, delay, duration, ease, finishDelegate, null ); }
	public void Origin( ISprite sprite, Vector2 start, Vector2 end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef )
	{
		SpriteTween tween;
		if( GetFreeTween( out tween ) )
		{
			sprite.Origin = start;

			tween.ValueStart.x = start.x;
			tween.ValueStart.y = start.y;
			tween.ValueEnd.x = end.x;
			tween.ValueEnd.y = end.y;

			tween.Reset( delay, duration, ease, SpriteTweenEasing.Global, SpriteTweenType.Origin, sprite, finishDelegate, sRef, null );
	
			if( sRef != null ) { sRef.Bind( this, tween ); }
		}
		else
		{
			Debug.LogError( "Could not begin animation... no free tweens." );
			sprite.Origin = end;
		}
	}

	/// <summary>
	/// Overloads without a start use the sprite's current position, so the move begins where the
	/// sprite already is.
	/// </summary>
	public void Translate( ISprite sprite, Vector2 end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Translate( sprite, sprite.Position, end, duration, ease, finishDelegate, null ); }
	public void Translate( ISprite sprite, Vector2 end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef ) { Translate( sprite, sprite.Position, end, duration, ease, finishDelegate, sRef ); }
	public void Translate( ISprite sprite, Vector2 start, Vector2 end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Translate( sprite, start, end, 0.0f, duration, ease, finishDelegate, null ); }
	public void Translate( ISprite sprite, Vector2 start, Vector2 end, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef ) { Translate( sprite, start, end, 0.0f, duration, ease, finishDelegate, sRef ); }

	public void Translate( ISprite sprite, Vector2 start, Vector2 end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate ) { Translate( sprite, start, end, delay, duration, ease, finishDelegate, null ); }
	public void Translate( ISprite sprite, Vector2 start, Vector2 end, float delay, float duration, Easing.Mode ease, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef )
	{
		SpriteTween tween;
		if( GetFreeTween( out tween ) )
		{
			sprite.Position = start;

			tween.ValueStart.x = start.x;
			tween.ValueStart.y = start.y;
			tween.ValueEnd.x = end.x;
			tween.ValueEnd.y = end.y;

			tween.Reset( delay, duration, ease, SpriteTweenEasing.Global, SpriteTweenType.Translate, sprite, finishDelegate, sRef, null );
	
			if( sRef != null ) { sRef.Bind( this, tween ); }
		}
		else
		{
			Debug.LogError( "Could not begin animation... no free tweens." );
			sprite.Position = end;
		}
	}

	/// <summary>
	/// Drives a caller-supplied handler instead of a sprite property. The handler is called with 0
	/// at once, and the tween then runs with Easing.Mode.None and a null sprite. If the pool is
	/// empty, the handler is called with 1 so the caller still reaches the end state.
	/// </summary>
	public void Custom( float delay, float duration, TweenFinishedEventDelegate finishDelegate, SpriteTweenReference sRef, CustomTweenHandlerDelegate customTween )
	{
		SpriteTween tween;
		if( GetFreeTween( out tween ) )
		{
			customTween( 0.0f );
			tween.Reset( delay, duration, Easing.Mode.None, SpriteTweenEasing.Global, SpriteTweenType.Custom, null, finishDelegate, sRef, customTween );
	
			if( sRef != null ) { sRef.Bind( this, tween ); }
		}
		else
		{
			Debug.LogError( "Could not begin animation... no free tweens." );
			customTween( 1.0f );
		}
	}

	/// <summary>
	/// Advances each active tween by dt; a false return from Update ends that tween.
	/// </summary>
	public void Pump( float dt )
	{
		SpriteTween tween = null;

		// Walks every slot rather than a list of active ones, so the cost follows the pool size.
		for( int i = 0; i < maxTweenCount; ++i )
		{
			tween = tweens[ i ];
			if( tween.IsActive && !tween.Update( dt ) )
			{
				// The tween is retired and its event cleared before the callback runs. The
				// callback can therefore start a new animation that reuses this same tween without
				// losing or repeating its own finish event.
				Retire( tween );
				if( tween.FinishEvent != null ) { TweenFinishedEventDelegate finish = tween.FinishEvent; tween.FinishEvent = null; finish(); }
			}
		}
	}
}
