// Stand-in for the UI kit's UIScrollView: a scroll area that never scrolls, so it is always at its start.
using UnityEngine;

public class UIScrollView : MonoBehaviour {

	public void ResetPosition() {
	}
}
