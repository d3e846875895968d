// Stand-in for NGUI's UIPanel, UIDraggablePanel, UIAnchor and UIGrid: a panel holds its clip
// range, a draggable panel moves its content, a grid lays its children out in cells. Nothing is
// drawn. Written from the game's calls.
using System.Collections.Generic;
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
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool hideInactive = true;

	void Start () { Reposition(); }

	// Places the children cell by cell from the grid's origin, a new line after maxPerLine cells
	// (0: one line); inactive children are skipped unless hideInactive is off.
	public void Reposition ()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child != null && (!hideInactive || child.gameObject.activeSelf)) list.Add(child);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0;
		foreach (Transform child in list)
		{
			float depth = child.localPosition.z;
			child.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
