/*
 * Hooks the exit button's click to play the exit animation and deactivate the popup when it
 * finishes. Missing listener or animation components are added at runtime.
 */
using UnityEngine;
using AnimationOrTween;

public class PopupController : MonoBehaviour
{
	public Transform exitButton;
	public string exitAnimationName;

	// Use this for initialization
	void Start()
	{
		UIEventListener exitListener = exitButton.GetComponent<UIEventListener>();
		if (exitListener == null) exitListener = exitButton.gameObject.AddComponent<UIEventListener>();
		// Assignment replaces any click handler already on this listener.
		exitListener.onClick = OnExit;
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnExit(GameObject obj)
	{
		AnimationEntity anim = GetComponent<AnimationEntity>();
		if (anim == null) anim = gameObject.AddComponent<AnimationEntity>();
		AnimationEntity.OnAnimationFinishDelegate callback = (AnimationEntity animEntity) =>
		{
			gameObject.SetActive(false);
		};

		// The popup is deactivated only from the finish callback, so it stays visible for the
		// whole animation.
		anim.Play(exitAnimationName, callback, true);
	}
}
