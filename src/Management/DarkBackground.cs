/*
 * Singleton that shows or hides itself by scaling its transform to one or zero; Awake starts it
 * hidden.
 */
using UnityEngine;

namespace Management
{
	public class DarkBackground : Singleton< DarkBackground >
	{
		public bool isActive
		{
			get
			{
				return transform.localScale != Vector3.zero;
			}
			
			set
			{
				if( value )
				{
					transform.localScale = Vector3.one;
				}
				else
				{
					transform.localScale = Vector3.zero;
				}
			}
		}
		
		void Awake()
		{
			isActive = false;
		}
	}
}
