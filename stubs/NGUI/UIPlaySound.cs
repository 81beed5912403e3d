// Stand-in for the UI kit's UIPlaySound: a button's click sound, silent here (the scripts only enable and disable it).
using UnityEngine;

public class UIPlaySound : MonoBehaviour {
}
