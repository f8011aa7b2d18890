// Stand-in for NGUI (UI kit; UI* classes renamed NGUI*): the containers - NGUIPanel, NGUIGrid, NGUITable
// and the project's scrolling text list NGUITextListScroll. Grids and tables lay their active children out
// in sibling order; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class NGUIPanel : MonoBehaviour
{
	// NGUI rebuilds the panel's draw calls here; the stand-in draws nothing, so there is nothing to rebuild.
	public void Refresh() { }
}

public class NGUIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	// Scene settings. Both grids the project fills are vertical lists, so a grid no scene describes is vertical.
	public Arrangement arrangement = Arrangement.Vertical;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Places the active children cell by cell, in sibling order (NGUI's rule; z is kept).
	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t == null || !t.gameObject.active) continue;
			float z = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class NGUITable : MonoBehaviour
{
	// The active children, in sibling order.
	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			for (int i = 0; i < transform.childCount; ++i)
			{
				Transform t = transform.GetChild(i);
				if (t != null && t.gameObject.active) list.Add(t);
			}
			return list;
		}
	}

	// Stacks the children downwards; a child's height is its tallest widget (widget size = scale) times its own scale.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform t in children)
		{
			float h = 0f;
			foreach (NGUIWidget w in t.GetComponentsInChildren<NGUIWidget>())
				h = Mathf.Max(h, w.transform.localScale.y);
			h *= t.localScale.y;
			t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
			y -= h;
		}
	}
}

// The project's text list with a vertical scroll bar: keeps the last maxEntries lines and shows them,
// one per line, in textLabel.
public class NGUITextListScroll : MonoBehaviour
{
	public NGUILabel textLabel;
	public NGUIScrollBar verticalScrollBar;
	public int maxEntries = 50;

	internal List<string> mLines = new List<string>();

	public void Add(string text)
	{
		mLines.Add(text);
		while (mLines.Count > maxEntries && mLines.Count > 0) mLines.RemoveAt(0);
		UpdateLabel();
	}

	public void Clear()
	{
		mLines.Clear();
		UpdateLabel();
	}

	void UpdateLabel() { if (textLabel != null) textLabel.text = string.Join("\n", mLines.ToArray()); }
}
