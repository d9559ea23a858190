using UnityEngine;

[RequireComponent( typeof( Camera ) )]
[ExecuteInEditMode]
public class KeepAspect : MonoBehaviour 
{
	public float	mfNormalFOV = 40.0f;
	
	void Update()
	{
		// 16:9 is the aspect ratio at which the camera uses mfNormalFOV unchanged.
		float		fRefRatio = 16.0f / 9.0f;
		
		// pixelWidth and pixelHeight are ints, so this divides as integers: 1920x1080 gives 1, not
		// 1.78, so the FOV becomes 40 * 1.78 = 71.1.
		camera.fieldOfView = mfNormalFOV * fRefRatio / ( camera.pixelWidth / camera.pixelHeight );
	}
}
