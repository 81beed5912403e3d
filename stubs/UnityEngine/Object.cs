// Stand-in for the engine's Object: name, null-when-destroyed comparison, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal string objName = "";
		internal bool destroyed;
		static int lastId;
		readonly int instanceId = ++lastId;

		public string name {
			get {
				Component c = this as Component;
				return c != null ? c.gameObject.objName : objName;
			}
			set {
				Component c = this as Component;
				if (c != null) {
					c.gameObject.objName = value;
				} else {
					objName = value;
				}
			}
		}

		public int GetInstanceID() {
			return instanceId;
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object _a, Object _b) {
			bool aNull = (object)_a == null || _a.destroyed;
			bool bNull = (object)_b == null || _b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(_a, _b);
		}

		public static bool operator !=(Object _a, Object _b) {
			return !(_a == _b);
		}

		public static implicit operator bool(Object _o) {
			return _o != null;
		}

		public override bool Equals(object _other) {
			return ReferenceEquals(this, _other) || (_other == null && destroyed);
		}

		public override int GetHashCode() {
			return instanceId;
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object _original) {
			return Engine.Clone(_original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation) {
			return Engine.Clone(_original, true, _position, _rotation);
		}

		public static void Destroy(Object _obj) {
			Engine.DestroyLater(_obj, 0f);
		}

		public static void Destroy(Object _obj, float _delay) {
			Engine.DestroyLater(_obj, _delay);
		}

		public static void DontDestroyOnLoad(Object _obj) {
			GameObject go = _obj as GameObject;
			if (go == null && _obj is Component) {
				go = ((Component)_obj).gameObject;
			}
			if (go != null) {
				go.transform.Root().gameObject.dontDestroyOnLoad = true;
			}
		}

		// Components of that type on active objects in the scene.
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is T && !c.destroyed) {
							found.Add((T)(Object)c);
						}
					}
				}
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object {
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
	}

	// Marks a private field that Instantiate copies.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
