// Stand-in for the UI kit's UIScrollBar: keeps its value and bar size (nothing scrolls).
using UnityEngine;

public class UIScrollBar : MonoBehaviour {
	public float value;
	public float barSize = 1f;

	// Would redraw the bar; nothing is drawn here.
	public void ForceUpdate() {
	}
}
