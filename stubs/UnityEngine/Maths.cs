// Stand-in for the Unity engine (not Unity's code): vectors, rotations, curves, and the plain physics the scripts rely on.
namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * System.Math.Clamp(t, 0, 1);
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Turns v by the rotation.
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public enum WrapMode { PingPong = 4 }

	public class AnimationCurve {
		Keyframe[] keys;
		public WrapMode preWrapMode, postWrapMode;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

		// Smooth between keys (zero tangents); outside them, ping-pong or held at the end key.
		public float Evaluate(float time) {
			Keyframe first = keys[0], last = keys[keys.Length - 1];
			float length = last.time - first.time;
			if ((time < first.time ? preWrapMode : postWrapMode) == WrapMode.PingPong && length > 0) {
				float u = ((time - first.time) % (2 * length) + 2 * length) % (2 * length);
				time = first.time + (u > length ? 2 * length - u : u);
			}
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					float s = System.Math.Clamp((time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time), 0, 1);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * s * s * (3 - 2 * s);
				}
			}
			return last.value;
		}
	}

	public enum RigidbodyConstraints { None }

	// Mass 1, no drag: forces change velocity, the engine's physics step moves the body by it.
	public class Rigidbody : Component {
		public Vector3 velocity;
		/// <summary>
		/// freezeRotation and constraints are only stored: nothing in this stub turns a body,
		/// whereas Unity uses them to lock the body's rotation.
		/// </summary>
		public bool useGravity = true, freezeRotation;
		public RigidbodyConstraints constraints;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		/// <summary>
		/// Changes velocity at once by force times deltaTime, whereas Unity (ForceMode.Force)
		/// applies force over mass during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
		public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
		/// <summary>
		/// Sets the position at once, whereas Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => this.position = position;
	}

	// A box of the given size around its object's position.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
	}
}
