// Stand-in for the NGUI plug-in's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition,
// TweenScale): each Update moves the value from where Begin found it towards the target.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public bool ignoreTimeScale = true;
	public float duration = 1f;
	float mFactor;
	float mDirection = 1f;

	protected static T Get<T>(GameObject go) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		return tween;
	}

	// Starts over from factor 0; a duration of 0 or less sets the target at once and stops.
	protected void Play(float duration)
	{
		this.duration = duration;
		style = Style.Once;
		mDirection = 1f;
		mFactor = duration > 0f ? 0f : 1f;
		if (duration <= 0f) OnUpdate(1f);
		enabled = duration > 0f;
	}

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
		else if (style == Style.PingPong && mFactor < 0f) { mFactor = -mFactor; mDirection = 1f; }
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(Ease(mFactor));
		if (style == Style.Once && mFactor >= 1f) enabled = false;
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return f * f;
			case Method.EaseOut: return f * (2f - f);
			case Method.EaseInOut: return f * f * (3f - 2f * f);
		}
		return f;
	}

	protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	UIPanel mPanel;
	UIWidget mWidget;
	float mAlpha = 1f;

	// The UIPanel or UIWidget on this object, else the first one below it.
	void Find()
	{
		if (mPanel != null || mWidget != null) return;
		foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true))
		{
			mPanel = b as UIPanel;
			mWidget = b as UIWidget;
			if (mPanel != null || mWidget != null) return;
		}
	}

	public float value
	{
		get
		{
			Find();
			return mPanel != null ? mPanel.alpha : mWidget != null ? mWidget.alpha : mAlpha;
		}
		set
		{
			Find();
			mAlpha = value;
			if (mPanel != null) mPanel.alpha = value;
			else if (mWidget != null) mWidget.alpha = value;
		}
	}

	protected override void OnUpdate(float f)
	{
		value = from * (1f - f) + to * f;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Get<TweenAlpha>(go);
		tween.from = tween.value;
		tween.to = alpha;
		tween.Play(duration);
		return tween;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	UIWidget mWidget;
	Color mColor = Color.white;

	public Color value
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			return mWidget != null ? mWidget.color : mColor;
		}
		set
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			mColor = value;
			if (mWidget != null) mWidget.color = value;
		}
	}

	protected override void OnUpdate(float f)
	{
		value = from * (1f - f) + to * f;
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Get<TweenColor>(go);
		tween.from = tween.value;
		tween.to = color;
		tween.Play(duration);
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float f)
	{
		value = from * (1f - f) + to * f;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Get<TweenPosition>(go);
		tween.from = tween.value;
		tween.to = pos;
		tween.Play(duration);
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float f)
	{
		value = from * (1f - f) + to * f;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Get<TweenScale>(go);
		tween.from = tween.value;
		tween.to = scale;
		tween.Play(duration);
		return tween;
	}
}
