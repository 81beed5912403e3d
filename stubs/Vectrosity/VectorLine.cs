// Stand-in for the line-drawing kit's VectorLine: a ray that keeps its colour, points, width and material (nothing is drawn).
using UnityEngine;

namespace Vectrosity {
	public class VectorLine {
		public Color color;
		public Vector3[] points3;
		public float lineWidth = 1f;
		public Material material;

		// A line from _origin along _direction.
		public static VectorLine SetRay3D(Color _color, Vector3 _origin, Vector3 _direction) {
			VectorLine line = new VectorLine();
			line.color = _color;
			line.points3 = new Vector3[] { _origin, _origin + _direction };
			return line;
		}

		public static void Destroy(ref VectorLine _line) {
			_line = null;
		}
	}
}
