/*
 * Each frame, also in the editor, turns this object to face mTarget.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtObject : MonoBehaviour
{
	public Transform		mTarget;
	
	void Update()
	{
		transform.LookAt( mTarget );
	}
}
