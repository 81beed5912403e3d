// Stand-in for the UI kit's UIAnchor: screen anchoring of its object, which does nothing here (the scripts only enable it).
using UnityEngine;

public class UIAnchor : MonoBehaviour {
}
