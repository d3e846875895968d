// Stand-in for NGUI's UIPanel, UIDraggablePanel, UIAnchor and UIGrid: a panel holds its clip
// range, a draggable panel moves its content, a grid lays its children out in cells. Nothing is
// drawn. Written from the game's calls.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Centre x, y and size x, y of the clipped area.
	public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished ();

	public OnDragFinished onDragFinished;

	bool mSaved;
	Vector3 mStartPosition;
	Vector4 mStartClip;

	void Save ()
	{
		if (mSaved) return;
		mSaved = true;
		mStartPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) mStartClip = panel.clipRange;
	}

	// Moves the content by the offset; the clip window keeps its place on screen.
	public void MoveRelative (Vector3 relative)
	{
		Save();
		transform.localPosition = transform.localPosition + relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panel.clipRange = cr;
		}
	}

	// Back to where the content stood before it was first moved.
	public void ResetPosition ()
	{
		if (!mSaved) return;
		transform.localPosition = mStartPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipRange = mStartClip;
	}
}

public class UIAnchor : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	void Start () { Reposition(); }

	// Places the active children in one line, a cell apart, from the grid's origin.
	public void Reposition ()
	{
		int x = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * x++, 0f, child.localPosition.z);
		}
	}
}
