/*
 * Spins the transform every frame by rotateVector degrees per second, scaled by frame time. Local
 * turns it about its own axes, and World turns it about the world axes.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXRotation : MonoBehaviour
	{
		public enum spaceEnum { Local, World }
		public spaceEnum rotateSpace;

		[Header("Rotate axises by degrees per second")]
		public Vector3 rotateVector = Vector3.zero;


		private void Start()
		{

		}

		private void Update()
		{
			if (rotateSpace == spaceEnum.Local)
				transform.Rotate(rotateVector * Time.deltaTime);
			if (rotateSpace == spaceEnum.World)
				transform.Rotate(rotateVector * Time.deltaTime, Space.World);	
		}
	}
}
