/*
 * Fades a Light on the same GameObject linearly to zero over life seconds, then optionally removes
 * that Light component while leaving the GameObject in place.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXLightFade : MonoBehaviour
	{
		[Header("Seconds to dim the light")]
		public float life = 0.2f;

		public bool killAfterLife = true;

		private Light li;
		private float initIntensity;
		private void Start()
		{
			if (gameObject.GetComponent<Light>())
			{
				li = gameObject.GetComponent<Light>();
				initIntensity = li.intensity;
			}
			else
			{
				print("No light object found on " + gameObject.name);
			}
		}

		private void Update()
		{
			if (gameObject.GetComponent<Light>())
			{
				// Subtracts a fixed share of the starting intensity each frame; with life 0.2 and
				// starting intensity 2, it drops 10 per second and reaches zero after 0.2 seconds.
				li.intensity -= initIntensity*(Time.deltaTime/life);
				if (killAfterLife && li.intensity <= 0)
					Destroy(gameObject.GetComponent<Light>());
			}
		}
	}
}
