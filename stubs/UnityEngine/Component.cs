// Stand-in for the engine's Component, Behaviour and MonoBehaviour: enabled, lookups, Invoke, coroutines.
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Renderer renderer {
			get { return go.GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return go.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return go.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		internal bool isEnabled = true;

		// Turning it on or off on a live, active object calls OnEnable or OnDisable.
		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) {
					return;
				}
				isEnabled = value;
				if (awoken && !destroyed && go.activeInHierarchy && !go.isAsset) {
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string _methodName, float _time) {
			Engine.AddInvoke(this, _methodName, _time);
		}

		public void CancelInvoke(string _methodName) {
			Engine.CancelInvoke(this, _methodName);
		}

		public Coroutine StartCoroutine(IEnumerator _routine) {
			return Engine.StartCoroutine(this, _routine);
		}

		public static void print(object _message) {
			Debug.Log(_message);
		}
	}

	// A running coroutine; yield it to wait until it ends.
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int resumeFrame;
		internal bool done;
	}
}
