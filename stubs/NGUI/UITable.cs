// Stand-in for the UI kit's UITable: lays out its active children in rows and columns, sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour {
	public enum Sorting { None, Alphabetic }

	// Children per row; 0 puts them all in one row.
	public int columns;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	void LateUpdate() {
		if (repositionNow) {
			repositionNow = false;
			Reposition();
		}
	}

	// Places each child so its widgets' box starts at the top left of its cell; a column is as
	// wide as its widest child, a row as high as its highest, with padding around every cell.
	public void Reposition() {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) {
			if (!hideInactive || child.gameObject.activeSelf) {
				children.Add(child);
			}
		}
		if (sorting == Sorting.Alphabetic) {
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		int count = children.Count;
		int cols = columns > 0 ? columns : System.Math.Max(count, 1);
		float[][] boxes = new float[count][];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[(count + cols - 1) / cols];
		for (int i = 0; i < count; ++i) {
			boxes[i] = Measure(children[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], boxes[i][2] - boxes[i][0]);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], boxes[i][3] - boxes[i][1]);
		}
		float x = 0f;
		float y = 0f;
		for (int i = 0; i < count; ++i) {
			Transform child = children[i];
			child.localPosition = new Vector3(x + padding.x - boxes[i][0], -y - padding.y - boxes[i][3], child.localPosition.z);
			x += colWidth[i % cols] + padding.x * 2f;
			if (i % cols == cols - 1) {
				x = 0f;
				y += rowHeight[i / cols] + padding.y * 2f;
			}
		}
	}

	// The box (min x, min y, max x, max y) around the child's widgets, in table space relative to
	// the child's position; widgets are centred on their objects.
	float[] Measure(Transform _child) {
		float[] box = null;
		foreach (UIWidget w in _child.GetComponentsInChildren<UIWidget>()) {
			float cx = 0f;
			float cy = 0f;
			float hx = w.width * 0.5f;
			float hy = w.height * 0.5f;
			for (Transform t = w.transform; t != _child; t = t.parent) {
				cx = t.localPosition.x + t.localScale.x * cx;
				cy = t.localPosition.y + t.localScale.y * cy;
				hx *= Mathf.Abs(t.localScale.x);
				hy *= Mathf.Abs(t.localScale.y);
			}
			cx *= _child.localScale.x;
			cy *= _child.localScale.y;
			hx *= Mathf.Abs(_child.localScale.x);
			hy *= Mathf.Abs(_child.localScale.y);
			if (box == null) {
				box = new float[] { cx - hx, cy - hy, cx + hx, cy + hy };
			} else {
				box[0] = System.Math.Min(box[0], cx - hx);
				box[1] = System.Math.Min(box[1], cy - hy);
				box[2] = Mathf.Max(box[2], cx + hx);
				box[3] = Mathf.Max(box[3], cy + hy);
			}
		}
		return box ?? new float[4];
	}
}
