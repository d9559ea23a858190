// Stand-in for the Unity engine, which can't be had here: positions and the parent chain.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 forward = new Vector3( 0, 0, 1 );
		[NonSerialized] Transform mParent;
		[NonSerialized] internal List< Transform > children = new List< Transform >();

		public Transform parent { get { return mParent; } set { SetParent( value ); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild( int index ) { return children[ index ]; }

		/// <summary>The world position: the parent chain of local positions added up.</summary>
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		/// <summary>Keeps the world position.</summary>
		public void SetParent( Transform newParent )
		{
			Vector3 world = position;
			if( mParent != null )	mParent.children.Remove( this );
			mParent = newParent;
			if( newParent != null )		newParent.children.Add( this );
			position = world;
		}

		public Transform FindChild( string name ) { return children.Find( c => c.name == name ); }

		public void LookAt( Transform target ) { forward = ( target.position - position ).normalized; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3( value.x, value.y, localPosition.z ); }
		}
	}
}
