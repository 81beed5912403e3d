// Stand-in for the UI kit's UIButton: onClick delegates, an enabled state and the colours it gives its widget.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	// Run by whoever clicks the button (the example host), when isEnabled.
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	[SerializeField] bool mIsEnabled = true;
	[SerializeField] Color mDefaultColor = Color.white;
	// False until the default colour is set or taken from the widget.
	[SerializeField] bool mDefaultColorSet;

	// Clickable: the component is enabled and the button was not disabled.
	public bool isEnabled {
		get { return enabled && mIsEnabled; }
		set {
			if (mIsEnabled != value) {
				mIsEnabled = value;
				UpdateColor(value, true);
			}
		}
	}

	// The widget's colour while enabled; at first the colour the widget had.
	public Color defaultColor {
		get {
			InitDefaultColor();
			return mDefaultColor;
		}
		set {
			mDefaultColor = value;
			mDefaultColorSet = true;
		}
	}

	void Awake() {
		InitDefaultColor();
	}

	void InitDefaultColor() {
		if (!mDefaultColorSet) {
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) {
				mDefaultColor = widget.color;
			}
			mDefaultColorSet = true;
		}
	}

	public void UpdateColor(bool _shouldBeEnabled, bool _immediate) {
		InitDefaultColor();
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) {
			widget.color = _shouldBeEnabled ? mDefaultColor : disabledColor;
		}
	}
}
