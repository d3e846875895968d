// Stand-in for NGUI's tweeners (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha):
// while enabled, a tweener moves its value from `from` to `to` over `duration` seconds after
// `delay`, on the frames, eased by `method`; `style` plays it once or loops it. A finished Once
// tween disables itself and calls eventReceiver.callWhenFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseInOut }
	public enum Style { Once, Loop }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mHasValues;
	bool mStarted;
	float mStartTime;
	float mDirection = 1f;
	float mFactor;

	// No prefab ships to give a tween its values: a new one starts and ends where its object
	// stands, until the code sets `from` and `to`. A copy keeps the values it was copied with.
	protected void Awake ()
	{
		if (mHasValues) return;
		mHasValues = true;
		HoldCurrent();
	}

	protected void Update ()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;

		mFactor += (duration > 0f ? Time.deltaTime / duration : 1000f) * mDirection;

		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	// Sets the value at the given point of the tween (0 start, 1 end), through the easing.
	public void Sample (float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	// Plays towards `to` (forward) or back towards `from`, from where the tween stands.
	public void Play (bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction; the delay counts again.
	public void Reset ()
	{
		mStarted = false;
		mFactor = (mDirection < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);
	protected abstract void HoldCurrent ();
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }
	protected override void HoldCurrent () { from = to = transform.localPosition; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }
	protected override void HoldCurrent () { from = to = transform.localScale; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	// The angles are eased one by one, so a tween of 360 degrees turns a whole round.
	protected override void OnUpdate (float factor, bool isFinished) { transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor); }
	protected override void HoldCurrent () { from = to = transform.localEulerAngles; }
}

// Fades the widgets of its object, or, when the object has none, every widget under it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget[] Widgets ()
	{
		UIWidget[] widgets = GetComponents<UIWidget>();
		return widgets.Length > 0 ? widgets : GetComponentsInChildren<UIWidget>();
	}

	public float alpha
	{
		get { UIWidget[] w = Widgets(); return w.Length > 0 ? w[0].alpha : 0f; }
		set { foreach (UIWidget w in Widgets()) w.alpha = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }
	protected override void HoldCurrent () { if (Widgets().Length > 0) from = to = alpha; }
}
