// Stand-in for the UI kit's UIWidget: a UI element keeping its colour, alpha, depth and size (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect {
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha {
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}
