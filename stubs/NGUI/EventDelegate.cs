// Stand-in for the UI kit's EventDelegate: a method to call (a target and its method name, or a callback), run in lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate {
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	// Set when made from a callback; a clone made by Instantiate keeps only the target and method name.
	[NonSerialized] Callback mCallback;

	public EventDelegate() {
	}

	public EventDelegate(Callback _callback) {
		mCallback = _callback;
		if (_callback != null && _callback.Target is MonoBehaviour) {
			mTarget = (MonoBehaviour)_callback.Target;
			mMethodName = _callback.Method.Name;
		}
	}

	public EventDelegate(MonoBehaviour _target, string _methodName) {
		mTarget = _target;
		mMethodName = _methodName;
	}

	public MonoBehaviour target {
		get { return mTarget; }
	}

	public string methodName {
		get { return mMethodName; }
	}

	// Calls the method; false when there is nothing to call or its target was destroyed.
	public bool Execute() {
		if (ReferenceEquals(mTarget, null)) {
			if (mCallback == null) {
				return false;
			}
			mCallback();
			return true;
		}
		if (mTarget == null) {
			return false;
		}
		if (mCallback != null && ReferenceEquals(mCallback.Target, mTarget)) {
			mCallback();
			return true;
		}
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType) {
			MethodInfo method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method != null) {
				try {
					method.Invoke(mTarget, null);
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
		}
		Debug.Log("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
		return false;
	}

	public override bool Equals(object _other) {
		EventDelegate other = _other as EventDelegate;
		if (other == null) {
			return false;
		}
		if (ReferenceEquals(mTarget, null)) {
			return ReferenceEquals(other.mTarget, null) && mCallback == other.mCallback;
		}
		return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
	}

	public override int GetHashCode() {
		return mMethodName != null ? mMethodName.GetHashCode() : 0;
	}

	// Runs every delegate in the list, in order.
	public static void Execute(List<EventDelegate> _list) {
		if (_list == null) {
			return;
		}
		for (int i = 0; i < _list.Count; ++i) {
			if (_list[i] != null) {
				_list[i].Execute();
			}
		}
	}

	// Adds the callback unless the list already holds it; returns the list's entry.
	public static EventDelegate Add(List<EventDelegate> _list, Callback _callback) {
		if (_list == null) {
			return null;
		}
		EventDelegate added = new EventDelegate(_callback);
		foreach (EventDelegate d in _list) {
			if (added.Equals(d)) {
				return d;
			}
		}
		_list.Add(added);
		return added;
	}
}
