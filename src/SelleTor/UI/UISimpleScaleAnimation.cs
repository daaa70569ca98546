/*
 * Pulses a UI object's scale toward a fixed multiple of its starting size, restarting an eased
 * ping-pong tween on each enable.
 */
using UnityEngine;


namespace SelleTor.UI
{
	public class UISimpleScaleAnimation : MonoBehaviour
	{
		public float speed = 0.5f;
		public float scalingFactor;

		private Vector3 targetScale;
		private Transform  myTransform;
		private GameObject myGameObject;
		private TweenScale myTween;

		void Awake(){
			myTransform  = transform;
			myGameObject = gameObject;

			// Fixed at Awake: scale 1 with factor 1.2 targets 1.2, and an unset factor of 0
			// targets zero.
			targetScale = myTransform.localScale * scalingFactor;
		}

		void OnEnable(){
			myTween = TweenScale.Begin (myGameObject, speed, targetScale);
			myTween.style  = UITweener.Style.PingPong;
			myTween.method = UITweener.Method.EaseInOut;
		}

	}
}
