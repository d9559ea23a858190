/*
 * Adds two List helpers: an in-place random shuffle driven by the engine's Random, and a call that
 * sets every listed object active or inactive.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Extensions
{
	public static class ListExtensions
	{
		/// <summary>
		/// Shuffles in place with the engine's Random.
		/// </summary>
		public static void Shuffle< T >( this List< T > list )
		{
			for( int i = list.Count - 1; i > 0; i-- )
			{
				// The integer Random.Range leaves out its maximum, hence i + 1, so j can equal i.
				int		j = Random.Range( 0, i + 1 );
				T		temp = list[ i ];
				list[ i ] = list[ j ];
				list[ j ] = temp;
			}
		}
		
		public static void SetAllActive( this List< GameObject > list, bool bActive )
		{
			foreach( GameObject current in list )
			{
				current.SetActive( bActive );
			}
		}
	}
}
