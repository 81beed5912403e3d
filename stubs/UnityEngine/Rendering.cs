// Stand-in for the engine's art: Renderer, SpriteRenderer, Sprite, Material, TrailRenderer and ParticleSystem keep what the scripts set.
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		[SerializeField] bool rendererEnabled = true;
		[SerializeField] Material rendererMaterial;
		public int sortingOrder;

		public bool enabled {
			get { return rendererEnabled; }
			set { rendererEnabled = value; }
		}

		// A blank material is made on first use when none was set.
		public Material material {
			get {
				if (rendererMaterial == null) {
					rendererMaterial = new Material();
				}
				return rendererMaterial;
			}
			set { rendererMaterial = value; }
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class TrailRenderer : Renderer {
		public float time = 5f;
	}

	// A placeholder image; only its name is known.
	public class Sprite : Object {
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color GetColor(string _name) {
			Color c;
			return colors.TryGetValue(_name, out c) ? c : new Color(1f, 1f, 1f, 1f);
		}

		public void SetColor(string _name, Color _color) {
			colors[_name] = _color;
		}
	}

	// Particles are not simulated: it keeps its settings and the particles it was given.
	public class ParticleSystem : Component {
		public Color startColor = new Color(1f, 1f, 1f, 1f);
		public float emissionRate = 10f;
		public bool enableEmission = true;
		Particle[] particles = new Particle[0];

		public struct Particle {
			public Color color;
		}

		public int particleCount {
			get { return particles.Length; }
		}

		// Nothing is drawn, so there is nothing to start or stop.
		public void Play() {
		}

		public void Stop() {
		}

		public void Clear() {
			particles = new Particle[0];
		}

		public void Emit(int _count) {
			Particle[] more = new Particle[particles.Length + _count];
			particles.CopyTo(more, 0);
			for (int i = particles.Length; i < more.Length; i++) {
				more[i].color = startColor;
			}
			particles = more;
		}

		public int GetParticles(Particle[] _particles) {
			int n = System.Math.Min(_particles.Length, particles.Length);
			System.Array.Copy(particles, _particles, n);
			return n;
		}

		public void SetParticles(Particle[] _particles, int _size) {
			particles = new Particle[_size];
			System.Array.Copy(_particles, particles, _size);
		}
	}
}
