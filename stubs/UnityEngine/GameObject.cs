// Stand-in for the engine's GameObject: components, active state, tags, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		internal bool active = true;
		Transform trans;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string _name) {
			objName = _name;
			trans = new Transform();
			trans.go = this;
			components.Add(trans);
			Engine.Register(this);
		}

		public Transform transform {
			get { return trans; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool _value) {
			if (_value == active) {
				return;
			}
			bool was = activeInHierarchy;
			active = _value;
			if (activeInHierarchy && !was) {
				Engine.Activated(this);
			} else if (was && !activeInHierarchy) {
				Engine.Deactivated(this);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type) {
			Component c = Engine.NewComponent(_type, this);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (c is T) {
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		// Self first, then the children depth first; active objects only.
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			CollectInChildren(this, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject _go, List<T> _found) {
			if (!_go.activeInHierarchy) {
				return;
			}
			_found.AddRange(_go.GetComponents<T>());
			foreach (Transform child in _go.transform.children) {
				CollectInChildren(child.gameObject, _found);
			}
		}

		// Calls the method of that name on every script (MonoBehaviour) of this object; not when it is inactive.
		public void SendMessage(string _methodName, object _value, SendMessageOptions _options) {
			bool received = false;
			if (!activeInHierarchy || destroyed) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed && Engine.Call(c, _methodName, _value)) {
					received = true;
				}
			}
			if (!received && _options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + _methodName + " has no receiver!");
			}
		}

		// Finds an active object by name, or by a "Parent/Child" path.
		public static GameObject Find(string _name) {
			string[] path = _name.Split('/');
			bool fromRoot = _name.StartsWith("/");
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.activeInHierarchy && MatchesPath(go, path, fromRoot)) {
					return go;
				}
			}
			return null;
		}

		static bool MatchesPath(GameObject _go, string[] _path, bool _fromRoot) {
			Transform t = _go.transform;
			int first = _fromRoot ? 1 : 0;
			for (int i = _path.Length - 1; i >= first; i--) {
				if (t == null || t.gameObject.objName != _path[i]) {
					return false;
				}
				t = t.parent;
			}
			return !_fromRoot || t == null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string _tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.activeInHierarchy && go.tag == _tag) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
