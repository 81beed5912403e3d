// Stand-in for the web portal's stats API: Submit prints the statistic and keeps nothing.
using UnityEngine;

public static class KongregateAPI {

	public static void Submit(string _statName, int _value) {
		Debug.Log("Kongregate: " + _statName + " " + _value);
	}
}
