using UnityEngine;

public static class MathHelper
{
	/// <summary>
	/// Represents the mathematical constant pi.
	/// </summary>
	public const float Pi = (float)( System.Math.PI );

	/// <summary>
	/// Represents half of the mathematical constant pi.
	/// </summary>
	public const float HalfPi = Pi / 2;

	/// <summary>
	/// Represents twice the mathematical constant pi.
	/// </summary>
	public const float TwoPi = Pi * 2;
	
	public static Vector2 Normalize(Vector2 v2)
	{
		return v2 / v2.magnitude;
	}

	/// <summary>
	/// Compares two value and returns the larger one.
	/// </summary>
	/// <param name="a">The first value.</param>
	/// <param name="b">The second value.</param>
	/// <returns>Larger of two input values.</returns>
	public static int Max( int a, int b )
	{
		if ( a > b )
			return a;
		return b;
	}

	/// <summary>
	/// Compares two values and returns the smaller one.
	/// </summary>
	/// <param name="a">The first value.</param>
	/// <param name="b">The second value.</param>
	/// <returns>Smaller of two input values.</returns>
	public static int Min( int a, int b )
	{
		if ( a > b )
			return b;
		return a;
	}

	/// <summary>
	/// Clamps the specified value within a range.
	/// </summary>
	/// <param name="value">The value to clamp.</param>
	/// <param name="min">The minimum value.</param>
	/// <param name="max">The maximum value.</param>
	/// <returns>The clamped value.</returns>
	public static int Clamp( int value, int min, int max )
	{
		if ( min > value )
			return min;
		else if ( max < value )
			return max;
		return value;
	}

	public static float TurnToFace(Vector2 position, Vector2 faceThis, float currentAngle, float speed)
	{
		float x = faceThis.x - position.x;
		float y = faceThis.y - position.y;
		
		float desiredAngle = (float)System.Math.Atan2(y, x);
		
		return TurnToFace(currentAngle, desiredAngle, speed);
	}

	/// <summary>
	/// Determines the angle to turn to face a given direction.
	/// </summary>
	/// <remarks>
	/// This method will calculate the amount to rotate the current direction to face
	/// the desired direction, taking into account the fastest direction to turn.
	/// </remarks>
	/// <param name="currentAngle">The current direction.</param>
	/// <param name="desiredAngle">The desired direction.</param>
	/// <param name="speed">The maximum angle that can be turned.</param>
	/// <returns>The new direction.</returns>
	public static float TurnToFace( float currentAngle, float desiredAngle, float speed )
	{
		float difference = WrapAnglePi( desiredAngle - currentAngle );
		difference = Mathf.Clamp( difference, -speed, speed );
		return WrapAnglePi( currentAngle + difference );
	}
	
	/// <summary>
	/// Lerps a direction towards another one.
	/// </summary>
	public static float TurnToFaceLerp( float currentAngle, float desiredAngle, float lerp )
	{
		float difference = WrapAnglePi( desiredAngle - currentAngle );
		return WrapAnglePi( currentAngle + difference * lerp);
	}
	/// <summary>
	/// Rotates a vector the specified angle (in radians).
	/// </summary>
	/// <param name="vector">The vector to rotate.</param>
	/// <param name="radians">The amount to rotate, in radians.</param>
	public static void RotateVector( ref Vector2 vector, float radians )
	{
		float sin = (float)System.Math.Sin( (double)radians );
		float cos = (float)System.Math.Cos( (double)radians );
		float x = cos * vector.x - sin * vector.y;
		vector.y = sin * vector.x + cos * vector.y;
		vector.x = x;
	}

	/// <summary>
	/// Wraps the given angle to the range (-Pi, Pi]
	/// </summary>
	/// <param name="radians">The angle to wrap, in radians.</param>
	/// <returns>The wrapped angle.</returns>
	public static float WrapAnglePi( float radians )
	{
		while( radians < -Pi )
		{
			radians += TwoPi;
		}
		while( radians > Pi )
		{
			radians -= TwoPi;
		}
		return radians;
	}
	
	public static float DistanceBetweenPointAndLineSegment(Vector2 point, 
		Vector2 lineEndPoint1, Vector2 lineEndPoint2)
	{
		Vector2 segment = lineEndPoint2 - lineEndPoint1;
		Vector2 toPoint = point - lineEndPoint1;

		float d = Vector2.Dot(toPoint, segment);

		if (d <= 0.0f)
			return Vector2.Distance(point, lineEndPoint1);

		float segmentLengthSquared = Vector2.Dot(segment, segment);
		if (segmentLengthSquared <= d)
			return Vector2.Distance(point, lineEndPoint2);

		float t = d / segmentLengthSquared;
		Vector2 closestPoint = lineEndPoint1 + (segment * t);
		return Vector2.Distance(point, closestPoint);
	}
}
