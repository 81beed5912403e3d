// Stand-in for the UI kit's UIInput: a text field whose value is its label's text; Submit runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour {
	public UILabel label;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	// What was typed: setting it shows it on the label.
	public string value {
		get { return label != null ? label.text : mValue; }
		set {
			mValue = value;
			if (label != null) {
				label.text = value;
			}
		}
	}

	public void Submit() {
		EventDelegate.Execute(onSubmit);
	}
}
