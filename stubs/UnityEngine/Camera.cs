// Stand-in for the engine's Camera: orthographic conversions between world, viewport and screen points.
namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Color backgroundColor;

		// The first active, enabled camera tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in Engine.SceneObjects()) {
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) {
							return c;
						}
					}
				}
				return null;
			}
		}

		float aspect {
			get { return (float)Screen.width / Screen.height; }
		}

		// Viewport (0..1 across the view) from a world point; z is the distance from the camera.
		public Vector3 WorldToViewportPoint(Vector3 _position) {
			Vector3 c = transform.position;
			float h = orthographicSize;
			float w = h * aspect;
			return new Vector3((_position.x - c.x + w) / (2f * w), (_position.y - c.y + h) / (2f * h), _position.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 _position) {
			Vector3 c = transform.position;
			float h = orthographicSize;
			float w = h * aspect;
			return new Vector3(c.x - w + _position.x * 2f * w, c.y - h + _position.y * 2f * h, c.z + _position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 _position) {
			return ViewportToWorldPoint(new Vector3(_position.x / Screen.width, _position.y / Screen.height, _position.z));
		}
	}
}
