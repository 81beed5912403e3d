// Stand-in for the UI kit's UIPlayTween: holds the onFinished list that a row's click tween would run.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour {
	public List<EventDelegate> onFinished = new List<EventDelegate>();
}
