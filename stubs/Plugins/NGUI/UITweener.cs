// Stand-in for NGUI's tweeners (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha):
// while enabled, a tweener moves its value from `from` to `to` over `duration` seconds after
// `delay`, on the frames, eased by `method`; `style` plays it once, loops it or ping-pongs it. A
// finished Once tween disables itself and calls onFinished and eventReceiver.callWhenFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished (UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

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

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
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
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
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

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }
	protected override void HoldCurrent () { from = to = position; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }
	protected override void HoldCurrent () { from = to = scale; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }

	// The angles are eased one by one, so a tween of 360 degrees turns a whole round.
	protected override void OnUpdate (float factor, bool isFinished) { rotation = Quaternion.Euler(from * (1f - factor) + to * factor); }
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
