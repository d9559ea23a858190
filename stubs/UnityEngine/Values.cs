// Stand-in for the Unity engine, which can't be had here: vectors, colours and maths.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }

		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator *( Vector2 a, float f ) { return new Vector2( a.x * f, a.y * f ); }
		public static bool operator ==( Vector2 a, Vector2 b ) { return (Vector3)a == (Vector3)b; }
		public static bool operator !=( Vector2 a, Vector2 b ) { return !( a == b ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public override bool Equals( object o ) { return o is Vector2 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
		/// <summary>
		/// This stub prints three components, with z as 0, unlike Unity, whose Vector2 prints only
		/// x and y.
		/// </summary>
		public override string ToString() { return ( (Vector3)this ).ToString(); }

		public static float Distance( Vector2 a, Vector2 b ) { return ( (Vector3)( a - b ) ).magnitude; }
		public static Vector2 Lerp( Vector2 a, Vector2 b, float t ) { return Vector3.Lerp( a, b, t ); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z = 0 ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * ( 1 / m ) : zero; } }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float f ) { return new Vector3( a.x * f, a.y * f, a.z * f ); }
		/// <summary>Equal to about 1e-5, as Unity's.</summary>
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).magnitude < 1e-5f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		/// <summary>
		/// Trailing zeros are dropped here, so whole numbers print bare, as in (960, 800, 0),
		/// unlike Unity, which prints a fixed number of decimals for each component.
		/// </summary>
		public override string ToString() { return FormattableString.Invariant( $"({x:0.##}, {y:0.##}, {z:0.##})" ); }

		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { t = Mathf.Clamp01( t ); return a + ( b - a ) * t; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a = 1 ) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black { get { return new Color( 0, 0, 0 ); } }
		public static Color white { get { return new Color( 1, 1, 1 ); } }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float PI = (float)Math.PI;

		public static float Clamp01( float t ) { return t < 0 ? 0 : t > 1 ? 1 : t; }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>The maximum is left out; min when min == max.</summary>
		public static int Range( int min, int max ) { return max <= min ? min : generator.Next( min, max ); }
		/// <summary>Both ends included.</summary>
		public static float Range( float min, float max ) { return min + (float)generator.NextDouble() * ( max - min ); }
	}
}
