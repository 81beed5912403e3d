// Stand-in only (no engine counterpart): the host's frame loop, level loading, Instantiate and the script scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class Engine {
		public const float FrameTime = 0.02f;
		public static Action<int> LevelBuilder;
		public static Func<string, GameObject> PrefabProvider;

		class Invocation {
			public MonoBehaviour target;
			public string method;
			public double due;
			public bool cancelled;
		}

		class PendingDestroy {
			public Object obj;
			public double due;
		}

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		static readonly Dictionary<string, Object> assetCache = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static int frame;
		static int assetDepth;
		static bool building;
		static int levelToLoad = -1;
		internal static bool quitting;

		// Runs one frame.
		public static void Step() {
			frame++;
			Time.time = (float)(frame * 0.02); // counted, not summed, so no rounding error builds up
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour mb in Behaviours(false)) {
				if (!mb.started && mb.isEnabled && !mb.destroyed && mb.go.activeInHierarchy) {
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			// Exactly one FixedUpdate pass and one physics step run per frame, and every frame
			// lasts FrameTime, whereas Unity runs zero or more fixed steps inside frames of
			// varying length.
			RunPhase("FixedUpdate");
			Physics2D.Simulate(FrameTime);
			RunPhase("Update");
			RunInvokes();
			RunCoroutines();
			RunPhase("LateUpdate");
			RunDestroys();
			if (levelToLoad >= 0) {
				int level = levelToLoad;
				levelToLoad = -1;
				LoadLevelNow(level);
			}
			if (quitting) {
				Console.Out.Flush();
				Environment.Exit(0);
			}
		}

		// Runs frames until that much game time has passed.
		public static void Run(float _seconds) {
			int frames = (int)Math.Round(_seconds / FrameTime);
			for (int i = 0; i < frames; i++) {
				Step();
			}
		}

		// Destroys every object, sets time to 0, clears invokes, coroutines, prefabs and input, reloads PlayerPrefs.
		public static void Reset() {
			foreach (GameObject go in scene.ToArray()) {
				MarkDestroyed(go);
			}
			scene.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			assetCache.Clear();
			frame = 0;
			Time.time = 0f;
			Time.deltaTime = FrameTime;
			assetDepth = 0;
			building = false;
			levelToLoad = -1;
			quitting = false;
			Application.loadedLevel = 0;
			Input.Clear();
			PlayerPrefs.Load();
		}

		internal static List<GameObject> SceneObjects() {
			return scene;
		}

		// Every live behaviour of the scene, in creation order (a copy).
		static List<MonoBehaviour> Behaviours(bool _startedOnly) {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene) {
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && (!_startedOnly || mb.started)) {
						list.Add(mb);
					}
				}
			}
			return list;
		}

		static void RunPhase(string _method) {
			foreach (MonoBehaviour mb in Behaviours(true)) {
				if (mb.isEnabled && !mb.destroyed && !mb.go.destroyed && mb.go.activeInHierarchy) {
					Call(mb, _method, null);
				}
			}
		}

		// ---- objects and components ----

		internal static void Register(GameObject _go) {
			if (assetDepth > 0) {
				_go.isAsset = true;
			} else {
				scene.Add(_go);
			}
		}

		internal static Component NewComponent(Type _type, GameObject _go) {
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.go = _go;
			_go.components.Add(c);
			return c;
		}

		// A component was added: it wakes at once on a live, active object (not while the level builder runs).
		internal static void Added(Component _c) {
			if (!building && !_c.go.isAsset && _c.go.activeInHierarchy) {
				Wake(_c);
			}
		}

		static void Wake(Component _c) {
			if (!_c.awoken && !_c.destroyed) {
				_c.awoken = true;
				Call(_c, "Awake", null);
				Behaviour b = _c as Behaviour;
				if (b != null && b.isEnabled && !b.destroyed && b.go.activeInHierarchy) {
					Call(b, "OnEnable", null);
				}
			}
		}

		// The object came active in the hierarchy: Awake for new scripts, OnEnable for the enabled ones.
		internal static void Activated(GameObject _go) {
			if (building || _go.isAsset || _go.destroyed) {
				return;
			}
			foreach (Component c in _go.components.ToArray()) {
				if (!c.awoken) {
					Wake(c);
				} else {
					Behaviour b = c as Behaviour;
					if (b != null && b.isEnabled && !b.destroyed) {
						Call(b, "OnEnable", null);
					}
				}
			}
			foreach (Transform child in _go.transform) {
				if (child.gameObject.activeSelf) {
					Activated(child.gameObject);
				}
			}
		}

		// The object went inactive in the hierarchy: OnDisable, and its coroutines stop.
		internal static void Deactivated(GameObject _go) {
			if (building || _go.isAsset) {
				return;
			}
			foreach (Component c in _go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.isEnabled && !b.destroyed) {
					Call(b, "OnDisable", null);
				}
				if (c is MonoBehaviour) {
					StopCoroutines((MonoBehaviour)c);
				}
			}
			foreach (Transform child in _go.transform) {
				if (child.gameObject.activeSelf) {
					Deactivated(child.gameObject);
				}
			}
		}

		// ---- destroy ----

		internal static void DestroyLater(Object _obj, float _delay) {
			if ((object)_obj == null || _obj.destroyed) {
				return;
			}
			PendingDestroy d = new PendingDestroy();
			d.obj = _obj;
			d.due = Time.time + _delay;
			destroys.Add(d);
		}

		static void RunDestroys() {
			foreach (PendingDestroy d in destroys.ToArray()) {
				if (d.due <= Time.time + 0.0001) {
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
			}
		}

		/// <summary>
		/// OnDestroy is never called on the destroyed scripts in this stub, unlike Unity, which
		/// calls it on destroyed scripts that had been awoken.
		/// </summary>
		static void DestroyNow(Object _obj) {
			if (_obj.destroyed) {
				return;
			}
			GameObject go = _obj as GameObject;
			Component c = _obj as Component;
			if (go != null) {
				if (go.activeInHierarchy) {
					Deactivated(go);
				}
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
				}
				MarkDestroyed(go);
			} else if (c != null && !(c is Transform)) {
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.isEnabled && c.go.activeInHierarchy && !c.go.isAsset) {
					Call(b, "OnDisable", null);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			} else if (c == null) {
				_obj.destroyed = true;
			}
		}

		static void MarkDestroyed(GameObject _go) {
			_go.destroyed = true;
			scene.Remove(_go);
			foreach (Component c in _go.components) {
				c.destroyed = true;
			}
			foreach (Transform child in _go.transform.children) {
				MarkDestroyed(child.gameObject);
			}
		}

		// ---- levels ----

		internal static void RequestLevel(int _index) {
			levelToLoad = _index;
		}

		// Clears the scene but for DontDestroyOnLoad objects, builds the level, then wakes what it made.
		static void LoadLevelNow(int _index) {
			foreach (GameObject go in scene.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) {
					DestroyNow(go);
				}
			}
			Application.loadedLevel = _index;
			if (LevelBuilder != null) {
				building = true;
				try {
					LevelBuilder(_index);
				} finally {
					building = false;
				}
			}
			foreach (GameObject go in scene.ToArray()) {
				if (!go.destroyed && go.activeInHierarchy) {
					foreach (Component c in go.components.ToArray()) {
						Wake(c);
					}
				}
			}
			// What Awake destroyed (a second singleton, say) goes before the next frame starts.
			RunDestroys();
		}

		// ---- assets ----

		// The prefab (or a blank placeholder) for a Resources path; each is made once per path and type.
		internal static Object LoadAsset(string _path, Type _type) {
			Object cached;
			if (assetCache.TryGetValue(_path + ":" + _type.Name, out cached)) {
				return cached;
			}
			Object asset = MakeAsset(_path, _type);
			if (asset != null) {
				assetCache[_path + ":" + _type.Name] = asset;
			}
			return asset;
		}

		/// <summary>
		/// For types other than GameObject this stub returns a new blank instance named after the
		/// last segment of the path, whether or not such an asset exists, where Unity gives the
		/// asset's loaded content or null when there is none; for Object with no prefab the blank
		/// is an AudioClip.
		/// </summary>
		static Object MakeAsset(string _path, Type _type) {
			if (_type == typeof(GameObject) || _type == typeof(Object)) {
				GameObject prefab = null;
				if (PrefabProvider != null) {
					assetDepth++;
					try {
						prefab = PrefabProvider(_path);
					} finally {
						assetDepth--;
					}
				}
				if (prefab != null) {
					return prefab;
				}
				if (_type == typeof(GameObject)) {
					return null;
				}
				_type = typeof(AudioClip);
			}
			if (!typeof(Object).IsAssignableFrom(_type) || _type.IsAbstract || typeof(Component).IsAssignableFrom(_type)) {
				return null;
			}
			Object blank = (Object)Activator.CreateInstance(_type, true);
			blank.objName = _path.Substring(_path.LastIndexOf('/') + 1);
			return blank;
		}

		// ---- Instantiate ----

		// Clones an object's whole hierarchy: new components with their serialized fields copied,
		// references into the cloned hierarchy re-pointed to the clone.
		internal static Object Clone(Object _original, bool _place, Vector3 _position, Quaternion _rotation) {
			if (_original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = _original as GameObject;
			if (source == null && _original is Component) {
				source = ((Component)_original).go;
			}
			if (source == null) {
				Object copy = (Object)Activator.CreateInstance(_original.GetType(), true);
				CopyFields(_original, copy, null, typeof(Object));
				copy.objName = _original.objName + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) {
					CopyFields(from, pair.Value, map, typeof(MonoBehaviour));
					Behaviour b = from as Behaviour;
					if (b != null) {
						((Behaviour)pair.Value).isEnabled = b.isEnabled;
					}
				}
			}
			clone.objName = source.objName + "(Clone)";
			if (_place) {
				clone.transform.position = _position;
				clone.transform.rotation = _rotation;
			} else {
				// Only the z angle of the original's world rotation is kept, so any x or y
				// rotation is lost, while Unity's Instantiate without a position keeps the
				// original's full rotation.
				clone.transform.SetLocal(source.transform.position, new Vector3(0f, 0f, source.transform.WorldAngle()), source.transform.lossyScale);
			}
			if (clone.activeSelf) {
				Activated(clone);
			}
			return map[_original];
		}

		static GameObject CloneTree(GameObject _source, Dictionary<Object, Object> _map) {
			GameObject clone = new GameObject(_source.objName);
			clone.tag = _source.tag;
			clone.layer = _source.layer;
			clone.active = _source.active;
			_map[_source] = clone;
			foreach (Component c in _source.components) {
				if (c.destroyed) {
					continue;
				}
				if (c is Transform) {
					c.transform.CopyLocalTo(clone.transform);
					_map[c] = clone.transform;
				} else {
					_map[c] = NewComponent(c.GetType(), clone);
				}
			}
			foreach (Transform child in _source.transform.children) {
				if (!child.destroyed) {
					GameObject childClone = CloneTree(child.gameObject, _map);
					Transform ct = childClone.transform;
					ct.SetParentRaw(clone.transform);
				}
			}
			return clone;
		}

		// Copies the serialized fields declared below _stopAt (public, or [SerializeField]; not static,
		// readonly or [NonSerialized]) of the types the engine serializes.
		static void CopyFields(object _from, object _to, Dictionary<Object, Object> _map, Type _stopAt) {
			for (Type t = _from.GetType(); t != null && t != _stopAt && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) {
						continue;
					}
					object value;
					if (CopyValue(f.FieldType, f.GetValue(_from), _map, 0, out value)) {
						f.SetValue(_to, value);
					}
				}
			}
		}

		static bool CopyValue(Type _type, object _value, Dictionary<Object, Object> _map, int _depth, out object _copy) {
			_copy = _value;
			if (_type.IsPrimitive || _type.IsEnum || _type == typeof(string) || _type.IsValueType) {
				return true;
			}
			if (typeof(Object).IsAssignableFrom(_type)) {
				Object o = _value as Object;
				Object mapped;
				if (_map != null && (object)o != null && _map.TryGetValue(o, out mapped)) {
					_copy = mapped;
				}
				return true;
			}
			if (_depth > 7) {
				return false;
			}
			if (_type.IsArray && _type.GetArrayRank() == 1) {
				Type et = _type.GetElementType();
				// A null array stays null in the clone here, while Unity's serializer turns a null
				// serialized array into an empty one.
				if (_value == null) {
					return true;
				}
				Array from = (Array)_value;
				Array to = Array.CreateInstance(et, from.Length);
				for (int i = 0; i < from.Length; i++) {
					object v;
					if (!CopyValue(et, from.GetValue(i), _map, _depth + 1, out v)) {
						return false;
					}
					to.SetValue(v, i);
				}
				_copy = to;
				return true;
			}
			if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>)) {
				Type et = _type.GetGenericArguments()[0];
				if (_value == null) {
					return true;
				}
				IList from = (IList)_value;
				IList to = (IList)Activator.CreateInstance(_type);
				foreach (object item in from) {
					object v;
					if (!CopyValue(et, item, _map, _depth + 1, out v)) {
						return false;
					}
					to.Add(v);
				}
				_copy = to;
				return true;
			}
			if (_type.IsClass && !_type.IsAbstract && _type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(_type)) {
				// A null value stays null here, while Unity's serializer gives a serialized field
				// of such a class a new instance in place of null.
				if (_value == null) {
					return true;
				}
				object to = RuntimeHelpers.GetUninitializedObject(_value.GetType());
				ConstructorInfo ctor = _value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) {
					to = ctor.Invoke(null);
				}
				CopyPlainFields(_value, to, _map, _depth + 1);
				_copy = to;
				return true;
			}
			return false;
		}

		static void CopyPlainFields(object _from, object _to, Dictionary<Object, Object> _map, int _depth) {
			for (Type t = _from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) {
						continue;
					}
					object value;
					if (CopyValue(f.FieldType, f.GetValue(_from), _map, _depth, out value)) {
						f.SetValue(_to, value);
					}
				}
			}
		}

		// ---- messages ----

		// Calls a script's method by name (private or public, on the class or a base); false if it has none.
		internal static bool Call(Component _target, string _method, object _arg) {
			MethodInfo m = FindMethod(_target.GetType(), _method);
			if (m == null) {
				return false;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { _arg };
			try {
				object result = m.Invoke(_target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && _target is MonoBehaviour) {
					StartCoroutine((MonoBehaviour)_target, routine);
				}
			} catch (TargetInvocationException e) {
				Debug.ReportException(e.InnerException, _target.GetType().Name + "." + _method);
			} catch (ArgumentException e) {
				Debug.ReportException(e, _target.GetType().Name + "." + _method);
			}
			return true;
		}

		static MethodInfo FindMethod(Type _type, string _method) {
			string key = _type.FullName + ":" + _method;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = _type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == _method && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) {
						found = m;
						break;
					}
				}
			}
			methodCache[key] = found;
			return found;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour _target, string _method, float _time) {
			Invocation i = new Invocation();
			i.target = _target;
			i.method = _method;
			i.due = Time.time + _time;
			invokes.Add(i);
		}

		internal static void CancelInvoke(MonoBehaviour _target, string _method) {
			foreach (Invocation i in invokes.ToArray()) {
				if (ReferenceEquals(i.target, _target) && i.method == _method) {
					i.cancelled = true;
					invokes.Remove(i);
				}
			}
		}

		// Due invokes in time order; those of destroyed scripts are dropped.
		static void RunInvokes() {
			List<Invocation> due = new List<Invocation>();
			foreach (Invocation i in invokes) {
				if (i.due <= Time.time + 0.0001) {
					due.Add(i);
				}
			}
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Invocation i in due) {
				if (i.cancelled) {
					continue;
				}
				invokes.Remove(i);
				if (i.target.destroyed) {
					continue;
				}
				if (!Call(i.target, i.method, null)) {
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine) {
			Coroutine co = new Coroutine();
			co.owner = _owner;
			co.routine = _routine;
			if (!_owner.go.activeInHierarchy || _owner.go.isAsset) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + _owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			Advance(co);
			if (!co.done) {
				coroutines.Add(co);
			}
			return co;
		}

		static void StopCoroutines(MonoBehaviour _owner) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (ReferenceEquals(co.owner, _owner)) {
					co.done = true;
					coroutines.Remove(co);
				}
			}
		}

		// Runs the routine to its next yield; it resumes in a later frame.
		static void Advance(Coroutine _co) {
			bool more = false;
			try {
				more = _co.routine.MoveNext();
			} catch (Exception e) {
				Debug.ReportException(e, _co.owner.GetType().Name + " coroutine");
			}
			if (!more) {
				_co.done = true;
				return;
			}
			_co.waitFor = _co.routine.Current;
			_co.resumeFrame = frame + 1;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) {
					continue;
				}
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) {
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				if (frame < co.resumeFrame || !Finished(co.waitFor)) {
					continue;
				}
				Advance(co);
				if (co.done) {
					coroutines.Remove(co);
				}
			}
		}

		/// <summary>
		/// Anything yielded other than a WWW or a Coroutine, such as WaitForSeconds, counts as
		/// finished, so the routine resumes in the next frame, while Unity would wait out the given
		/// time.
		/// </summary>
		static bool Finished(object _waitFor) {
			WWW www = _waitFor as WWW;
			if (www != null) {
				return www.isDone;
			}
			Coroutine inner = _waitFor as Coroutine;
			if (inner != null) {
				return inner.done;
			}
			return true;
		}
	}
}
