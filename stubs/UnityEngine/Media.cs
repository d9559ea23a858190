// Stand-in for the Unity engine, which can't be had here: plain media, rendering and physics parts.
// Nothing is drawn or heard; what they hold and their clocks work.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] mData;
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }

		/// <summary>A silent clip of lengthSamples samples a channel.</summary>
		public static AudioClip Create( string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream )
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, mData = new float[ lengthSamples * channels ] };
		}

		public bool GetData( float[] data, int offsetSamples )
		{
			Array.Copy( mData, offsetSamples * channels, data, 0, Math.Min( data.Length, mData.Length - offsetSamples * channels ) );
			return true;
		}

		public bool SetData( float[] data, int offsetSamples )
		{
			Array.Copy( data, 0, mData, offsetSamples * channels, Math.Min( data.Length, mData.Length - offsetSamples * channels ) );
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float time;
		public bool isPlaying { get; private set; }
		bool mbPaused;

		/// <summary>Goes on from where Pause left it, else from the start.</summary>
		public void Play()
		{
			if( clip == null )	return;
			if( !mbPaused )		time = 0;
			mbPaused = false;
			isPlaying = true;
		}

		public void Pause() { mbPaused = isPlaying; isPlaying = false; }
		public void Stop() { isPlaying = mbPaused = false; time = 0; }

		internal void Advance( float delta )
		{
			if( !isPlaying )	return;
			time += delta;
			if( time >= clip.length )	Stop();
		}
	}

	public class Texture : Object {}

	/// <summary>A placeholder film: always ready, it plays and pauses but shows nothing.</summary>
	public class MovieTexture : Texture
	{
		public AudioClip audioClip;
		public bool isPlaying { get; private set; }
		public bool isReadyToPlay { get { return true; } }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object {}

	public class RuntimeAnimatorController : Object {}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int pixelWidth = 1920;
		public int pixelHeight = 1080;
	}

	/// <summary>Plays no animation: a trigger is taken at once, so it is never in a transition.</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>Stand-in only: the last trigger set.</summary>
		public string trigger { get; private set; }
		public void SetTrigger( string name ) { trigger = name; }
		public bool IsInTransition( int layerIndex ) { return false; }
	}

	/// <summary>A box of size around its object's position.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		internal bool Overlaps( Collider other )
		{
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs( d.x ) * 2 < size.x + other.size.x && Math.Abs( d.y ) * 2 < size.y + other.size.y && Math.Abs( d.z ) * 2 < size.z + other.size.z;
		}
	}

	public class RequireComponent : Attribute { public RequireComponent( Type type ) {} }
	public class ExecuteInEditMode : Attribute {}
	public class HideInInspector : Attribute {}
}
