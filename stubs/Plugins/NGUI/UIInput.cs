// Stand-in for NGUI's UIInput, UISlider and UICheckbox: each holds its value and tells its
// receiver when the value changes as NGUI's controls do. The player program types into an input
// with UIInput.Submit.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";

	// The typed text, shown by the input's label.
	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	void Awake ()
	{
		UILabel[] labels = GetComponentsInChildren<UILabel>();
		if (label == null && labels.Length > 0) label = labels[0];
	}

	// An input of a prefab shows its text in its child label, which its callers read as "Label".
	void OnValidate ()
	{
		Transform child = transform.Find("Label");
		if (label == null && child != null) label = child.GetComponent<UILabel>();
	}

	// Types the text and presses return: the text is set and functionName is sent with it to the
	// receiver (this object when none is set).
	public void Submit (string typed)
	{
		text = typed;
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		target.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	float mValue = 1f;

	// 0 to 1; a change is sent to the receiver as functionName(value).
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// A check box, or a radio button when radioButtonRoot is set: checking one unchecks the other
// boxes under that root, and a checked radio button is not unchecked by its own click.
public class UICheckbox : MonoBehaviour
{
	// No prefab ships to tick a box: one starts unticked unless the code says otherwise.
	public bool startsChecked = false;
	public Transform radioButtonRoot;

	bool mChecked;
	bool mStarted;

	// Before Start the state is startsChecked, which Start then applies.
	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set
		{
			if (!mStarted) { startsChecked = value; return; }
			if (radioButtonRoot == null || value) Set(value);
		}
	}

	void Start ()
	{
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick () { if (enabled) isChecked = !isChecked; }

	void Set (bool state)
	{
		mChecked = state;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
			{
				if (cb == this) continue;
				if (!cb.mStarted) cb.startsChecked = false;
				else if (cb.mChecked) cb.Set(false);
			}
		}
	}
}
