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
		// When a Once tween ends it is only disabled and runs no onFinished callbacks, unlike
		// NGUI's tweener.
		if (style == Style.Once && mFactor >= 1f) enabled = false;
	}

	/// <summary>
	/// These are polynomial curves (EaseIn f², EaseOut f(2−f), EaseInOut smoothstep), whereas NGUI
	/// uses sine-based curves and its animationCurve, so eased tweens follow another path between
	/// the same ends.
	/// </summary>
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

// Begin's part shared by the tweens of a value of type T: reuse the object's tween of that kind and
// start from the current value.
public abstract class UITweener<T> : UITweener
{
	public T from;
	public T to;

	public abstract T value { get; set; }

	protected static TTween Begin<TTween>(GameObject go, float duration, T target) where TTween : UITweener<T>
	{
		TTween tween = Get<TTween>(go);
		tween.from = tween.value;
		tween.to = target;
		tween.Play(duration);
		return tween;
	}
}

public class TweenAlpha : UITweener<float>
{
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

	public override float value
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
		return Begin<TweenAlpha>(go, duration, alpha);
	}
}

public class TweenColor : UITweener<Color>
{
	UIWidget mWidget;
	Color mColor = Color.white;

	public override Color value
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
		return Begin<TweenColor>(go, duration, color);
	}
}

public class TweenPosition : UITweener<Vector3>
{
	public override Vector3 value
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
		return Begin<TweenPosition>(go, duration, pos);
	}
}

public class TweenScale : UITweener<Vector3>
{
	public override Vector3 value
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
		return Begin<TweenScale>(go, duration, scale);
	}
}
