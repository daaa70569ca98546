/*
 * Hold-to-confirm button. Each OnTouchDown adds a fixed step to the current hold, and OnTouchUp
 * banks it. Update drains the banked amount every frame and shows banked plus held as the sprite
 * fill. When the fill reaches 1 it latches _pressed and raises onFinishLoading once; ResetButton,
 * also run on disable, clears everything.
 */
using UnityEngine;
public class PlayButton : MonoBehaviour
{
	/// <summary>
	/// A fixed step per call, not real frame time: at FillRate 0.7 each OnTouchDown adds 0.0119, so
	/// about 85 calls fill the bar.
	/// </summary>
	private const float FixedDeltaTime = 0.017f;
	public UISprite LoadingSprite;
	public float FillRate = .7f;
	public float UnfillRate = 1.5f;
	public delegate void OnFinishLoading();
	public event OnFinishLoading onFinishLoading;
	private float _loadingPercent;
	private float _loadingCounter;
	private bool _pressed;

	public void OnTouchStart()
	{
		_loadingCounter = 0f;
	}
	public void OnTouchDown()
	{
		_loadingCounter += FixedDeltaTime * FillRate;
	}
	public void OnTouchUp()
	{
		_loadingPercent += _loadingCounter;
		_loadingCounter = 0f;
	}
	private void OnDisable()
	{
		ResetButton();
	}
	public void ResetButton()
	{
		_loadingCounter = 0f;
		_loadingPercent = 0f;
		_pressed = false;
		LoadingSprite.fillAmount = 0f;
	}
	private void Update()
	{
		if (_pressed) return;
		if (_loadingPercent > 0)
		{
			// Banked progress drains by 0.017 × 1.5 = 0.0255 per frame; the current hold never
			// drains.
			_loadingPercent -= FixedDeltaTime * UnfillRate;
		}
		if (_loadingPercent < 0)
		{
			_loadingPercent = 0;
		}
		LoadingSprite.fillAmount = _loadingPercent + _loadingCounter;

		if (LoadingSprite.fillAmount >= 1)
		{
			// The latch stops further updates until ResetButton, so the event fires once.
			_pressed = true;
			if (onFinishLoading != null)
			{
				onFinishLoading();
			}
		}
	}
}
