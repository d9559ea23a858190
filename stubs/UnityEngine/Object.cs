// Stand-in for the Unity engine, which can't be had here: objects, game objects and components,
// with Unity's life cycle (Awake, Start, Update and the other messages found by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string mName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==( Object a, Object b )
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return o != null; }
		public override bool Equals( object o ) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name, unlike Unity, which adds the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy( Object o ) { Scene.destroyQueue.Add( o ); }

		public static void DontDestroyOnLoad( Object o )
		{
			GameObject go = o as GameObject ?? ( (Component)o ).gameObject;
			while( go.transform.parent != null )	go = go.transform.parent.gameObject;
			// Keeps the root of a child's tree, unlike Unity, which only accepts root objects and
			// warns otherwise.
			go.kept = true;
		}

		public static T FindObjectOfType< T >() where T : Object { return FindObjectsOfType< T >().FirstOrDefault(); }

		public static T[] FindObjectsOfType< T >() where T : Object
		{
			List< T > found = new List< T >();
			foreach( GameObject go in Scene.objects.Where( g => g.activeInHierarchy ).ToArray() )
			{
				if( go is T t )		found.Add( t );
				found.AddRange( go.components.OfType< T >() );
			}
			return found.ToArray();
		}

		/// <summary>Copies a game object with its children and components; references inside the copy
		/// point at their copies. The copy is named "X(Clone)" and wakes once copied.</summary>
		public static Object Instantiate( Object original )
		{
			GameObject source = original as GameObject ?? ( (Component)original ).gameObject;
			Dictionary< object, object > map = new Dictionary< object, object >( ReferenceEqualityComparer.Instance );
			GameObject copy = CopyTree( source, null, map );
			foreach( KeyValuePair< object, object > pair in map )
			{
				if( pair.Key is Component c )		CopyFields( c, pair.Value, c.GetType(), map );
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			Scene.Wake( copy );
			return map[ original ] as Object;
		}

		static GameObject CopyTree( GameObject source, Transform parent, Dictionary< object, object > map )
		{
			GameObject copy = new GameObject( source.name, source.transform.GetType() );
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[ source ] = copy;
			map[ source.transform ] = copy.transform;
			foreach( Component c in source.components.Skip( 1 ) )
			{
				Component cc = (Component)Activator.CreateInstance( c.GetType() );
				cc.gameObject = copy;
				copy.components.Add( cc );
				map[ c ] = cc;
			}
			if( parent != null )	copy.transform.SetParent( parent );
			foreach( Transform child in source.transform.children )		CopyTree( child.gameObject, copy.transform, map );
			return copy;
		}

		static void CopyFields( object source, object target, Type type, Dictionary< object, object > map )
		{
			for( ; type != typeof( Object ) && type != typeof( object ); type = type.BaseType )
			{
				foreach( FieldInfo f in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( !f.IsNotSerialized )	f.SetValue( target, CopyValue( f.GetValue( source ), map ) );
				}
			}
		}

		static object CopyValue( object value, Dictionary< object, object > map )
		{
			if( value == null || value is string || value.GetType().IsValueType )	return value;
			if( map.TryGetValue( value, out object mapped ) )		return mapped;
			if( value is Object )		return value;
			if( value is Delegate d )
			{
				return Delegate.Combine( d.GetInvocationList().Select( call => call.Target != null && map.TryGetValue( call.Target, out object t )
					? Delegate.CreateDelegate( call.GetType(), t, call.Method ) : call ).ToArray() );
			}
			if( value is Array array )
			{
				Array newArray = Array.CreateInstance( array.GetType().GetElementType(), array.Length );
				for( int i = 0; i < array.Length; i++ )		newArray.SetValue( CopyValue( array.GetValue( i ), map ), i );
				return newArray;
			}
			if( value is IList list )
			{
				IList newList = (IList)Activator.CreateInstance( list.GetType() );
				foreach( object item in list )		newList.Add( CopyValue( item, map ) );
				return newList;
			}
			if( !value.GetType().IsSerializable )	return value;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject( value.GetType() );
			CopyFields( value, clone, value.GetType(), map );
			return clone;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List< Component > components = new List< Component >();
		[NonSerialized] internal bool kept, asset;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		/// <summary>A RectTransform among the types makes it a UI object.</summary>
		public GameObject( string name = "New Game Object", params Type[] components )
		{
			this.name = name;
			Transform t = components.Contains( typeof( RectTransform ) ) ? new RectTransform() : new Transform();
			t.gameObject = this;
			this.components.Add( t );
			Scene.objects.Add( this );
			foreach( Type type in components.Where( c => !typeof( Transform ).IsAssignableFrom( c ) ) )	AddComponent( type );
		}

		public Transform transform { get { return (Transform)components[ 0 ]; } }
		public Renderer renderer { get { return GetComponent< Renderer >(); } }
		public bool activeInHierarchy { get { return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); } }

		public void SetActive( bool value )
		{
			if( activeSelf == value )	return;
			activeSelf = value;
			Scene.Wake( this );
		}

		public T GetComponent< T >() { return components.OfType< T >().FirstOrDefault(); }
		public T[] GetComponents< T >() { return components.OfType< T >().ToArray(); }
		public T AddComponent< T >() where T : Component { return (T)AddComponent( typeof( T ) ); }

		public Component AddComponent( Type type )
		{
			Component c = (Component)Activator.CreateInstance( type );
			c.gameObject = this;
			components.Add( c );
			if( c is MonoBehaviour b )	Scene.Awake( b );
			return c;
		}

		/// <summary>Calls the method of that name on every behaviour of this object.</summary>
		public void SendMessage( string method, object value )
		{
			// A message that no behaviour handles is ignored here, whereas Unity logs an error by
			// default.
			foreach( MonoBehaviour b in GetComponents< MonoBehaviour >() )		Scene.Send( b, method, value );
		}

		public static GameObject Find( string name )
		{
			// A name with slashes is matched as a whole name here, unlike Unity, which follows it
			// as a path.
			return Scene.objects.FirstOrDefault( g => g.name == name && g.activeInHierarchy );
		}

		public static GameObject[] FindGameObjectsWithTag( string tag )
		{
			return Scene.objects.Where( g => g.tag == tag && g.activeInHierarchy ).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform
		{
			get
			{
				// Unity throws MissingReferenceException in this case.
				if( destroyed )		throw new InvalidOperationException( "the " + GetType().Name + " of " + gameObject.name + " has been destroyed" );
				return gameObject.transform;
			}
		}
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Camera camera { get { return GetComponent< Camera >(); } }
		public Renderer renderer { get { return GetComponent< Renderer >(); } }
		public bool CompareTag( string tag ) { return gameObject.tag == tag; }
		public T GetComponent< T >() { return gameObject.GetComponent< T >(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
	}
}
