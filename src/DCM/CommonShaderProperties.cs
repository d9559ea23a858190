/*
 * Lists shader texture property names plus an Other member, marked Serializable.
 */
namespace DCM
{
	[System.Serializable]
	public enum CommonShaderProperties
	{
		_MainTex,
		_BumpMap,
		_Cube,
		_DecalTex,
		_Detail,
		_ParallaxMap,
		Other
	};
}
