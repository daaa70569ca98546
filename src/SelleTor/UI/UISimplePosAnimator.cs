/*
 * Swings a UI object between two local positions, snapping to the start on each enable and easing
 * back and forth.
 */
using UnityEngine;


namespace SelleTor.UI
{
	public class UISimplePosAnimator : MonoBehaviour
	{
		public float speed = 0.5f;
		public bool useOriginalPosAsInitial = false;
		public bool useOriginalPosAsFinal = false;
		public Vector3 iniPos;
		public Vector3 endPos;

		private Transform  myTransform;
		private GameObject myGameObject;
		private TweenPosition myTween;

		void Awake(){
			myTransform  = transform;
			myGameObject = gameObject;

			// Captured once in Awake; with both flags set, start and end are equal and the tween
			// has no distance to cover.
			if(useOriginalPosAsInitial){ 
				iniPos = myTransform.localPosition;
			}

			if(useOriginalPosAsFinal){ 
				endPos = myTransform.localPosition;
			}

		}

		void OnEnable(){
			myTransform.localPosition = iniPos;
			myTween = TweenPosition.Begin (myGameObject, speed, endPos);
			myTween.style  = UITweener.Style.PingPong;
			myTween.method = UITweener.Method.EaseInOut;
		}

	}
}
