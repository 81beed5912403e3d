// Stand-in for the engine's Input: keys, mouse button and position, fed by the host through SetKey/SetMouseButton/SetMousePosition.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { None, A, D, F, S, W }

	public static class Input {
		// Held keys (with the frame in which each went down) and mouse buttons.
		static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
		static readonly HashSet<int> buttons = new HashSet<int>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode _key) {
			return keys.ContainsKey(_key);
		}

		// True in the first frame after the key went down.
		public static bool GetKeyDown(KeyCode _key) {
			int down;
			return keys.TryGetValue(_key, out down) && down == Engine.frame;
		}

		public static bool GetMouseButton(int _button) {
			return buttons.Contains(_button);
		}

		// For the host: holds or releases a key.
		public static void SetKey(KeyCode _key, bool _down) {
			if (!_down) {
				keys.Remove(_key);
			} else if (!keys.ContainsKey(_key)) {
				keys[_key] = Engine.frame + 1;
			}
		}

		// For the host: holds or releases a mouse button (0 is the left one).
		public static void SetMouseButton(int _button, bool _down) {
			if (_down) {
				buttons.Add(_button);
			} else {
				buttons.Remove(_button);
			}
		}

		// For the host: the mouse's screen position in pixels.
		public static void SetMousePosition(Vector3 _position) {
			mousePosition = _position;
		}

		internal static void Clear() {
			keys.Clear();
			buttons.Clear();
			mousePosition = new Vector3(0f, 0f, 0f);
		}
	}
}
