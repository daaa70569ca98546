/*
 * Spins the object every frame.
 */
using UnityEngine;

namespace SelleTor.UI
{
	public class UISimpleRotationAnimator : MonoBehaviour
	{
		public float speed = 0.5f;
		public Vector3 RotationVector;

		private Transform _myTransform;

		void Awake(){
			_myTransform = transform;
		}

		void LateUpdate(){
			// Applied on the right, so it turns about local axes; the angles count per frame, so
			// the speed follows frame rate.
			_myTransform.localRotation *= Quaternion.Euler (RotationVector * speed);
		}


	}
}
