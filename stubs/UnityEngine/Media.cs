// Stand-in for the Unity engine (not Unity's code): rendering, particles, audio and the immediate-mode GUI as plain state;
// nothing is drawn or heard.
namespace UnityEngine {
	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component {
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer {
		public Material material;
	}
	public class TrailRenderer : Renderer { }

	public class ParticleSystem : Component {
		bool emitting = true;
		MinMaxCurve rate = new MinMaxCurve(10);
		public EmissionModule emission => new EmissionModule { system = this };

		// Writes through to its particle system.
		public struct EmissionModule {
			internal ParticleSystem system;
			public bool enabled { get => system.emitting; set => system.emitting = value; }
			public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
		}

		public struct MinMaxCurve {
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		/// <summary>
		/// Play only logs the clip's name, where Unity plays the clip through the source; nothing
		/// is heard.
		/// </summary>
		public void Play() => Debug.Log("Playing clip " + clip.name);
	}

	public static class GUI {
		public static (Rect position, string text) drawn;   // for the host: the last label drawn
		/// <summary>
		/// Label only records the last position and text, where Unity draws the label on screen.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => drawn = (position, text);
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}
	public class GUIStyleState {
		public Color textColor;
	}
	public enum TextAnchor { LowerCenter = 7 }

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}
}
