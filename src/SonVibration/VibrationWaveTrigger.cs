/*
 * While a Train-tagged collider is inside the trigger, shows a wave whose alpha comes from
 * waveIntensity and sets the house to cracked or normal by a height threshold; the wave hides on
 * exit.
 */
using UnityEngine;

namespace SonVibration
{
	public class VibrationWaveTrigger : Singleton<VibrationWaveTrigger>
	{
		public GameObject thisWave;
		public float waveIntensity;
		
		public Material maisonNormale;
		public Material maisonFissure;
		
		public Renderer rendererMaison;
		
		void Awake ()
		{
			thisWave.SetActive(false);
		}
		
		void OnTriggerEnter (Collider other)
		{
			if (other.CompareTag ("Train")) {
				thisWave.SetActive (true);
				thisWave.renderer.material.mainTextureOffset = Vector2.zero;
				Material m = thisWave.renderer.material;
				Color c = m.color;
				// Lerp clamps waveIntensity to 0..1, so 0.4 gives an alpha of 0.4.
				c.a = Mathf.Lerp (0, 1, waveIntensity);
				m.color = c;
				
				// A height below 1.7 cracks the house; SendTrain restores maisonNormale before
				// each pass.
				if(SettableHeight.Instance.height < 1.7f)
				{
					rendererMaison.material = maisonFissure;
				}
				else
				{
					rendererMaison.material = maisonNormale;
				}
			}
		}
		
		void OnTriggerExit (Collider other)
		{
			if (other.CompareTag ("Train")) {
				thisWave.SetActive (false);
			}
		}
	}
}
