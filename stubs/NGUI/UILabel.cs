// Stand-in for the UI kit's UILabel: a widget keeping its text (colour tags such as "[FF3333]" stay in it).
using UnityEngine;

public class UILabel : UIWidget {
	[SerializeField] string mText = "";
	// Shows (and gives back) the text in capitals.
	public bool ForceCaps;

	public string text {
		get { return ForceCaps && mText != null ? mText.ToUpperInvariant() : mText; }
		set { mText = value; }
	}
}
