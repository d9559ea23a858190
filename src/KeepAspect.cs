/*
 * Each frame, also in the editor, rescales the camera's field of view relative to a 16:9 screen.
 */
using UnityEngine;

[RequireComponent( typeof( Camera ) )]
[ExecuteInEditMode]
public class KeepAspect : MonoBehaviour 
{
	public float	mfNormalFOV = 40.0f;
	
	void Update()
	{
		float		fRefRatio = 16.0f / 9.0f;
		
		// Example: a 4:3 screen gives 40 × 1.778 / 1.333 ≈ 53.3 degrees.
		camera.fieldOfView = mfNormalFOV * fRefRatio / ( (float)camera.pixelWidth / camera.pixelHeight );
	}
}
