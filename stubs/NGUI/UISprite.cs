// Stand-in for the UI kit's UISprite: a widget keeping its sprite name and fill amount.
using UnityEngine;

public class UISprite : UIWidget {
	public string spriteName = "";
	public float fillAmount = 1f;
}
