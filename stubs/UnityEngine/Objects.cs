// Stand-in for the Unity engine (not Unity's code): objects, components and behaviours, with only the members that the scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		internal virtual bool gone => destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.gone, bNull = (object)b == null || b.gone;
			return aNull || bNull ? aNull && bNull : (object)a == b;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Marks the object at once, so it compares equal to null straight away, whereas Unity
		/// destroys it after the current Update loop; on a component it removes nothing, since gone
		/// follows the GameObject.
		/// </summary>
		public static void Destroy(Object obj) => obj.destroyed = true;
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class Component : Object {
		public GameObject gameObject;
		internal override bool gone => gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		// The stand-in lays no child objects: the object itself is all there is to look at.
		public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		// Turns forward (0, 0, 1) towards the target.
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			float length = (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			d = d * (1 / length);
			Quaternion half = new Quaternion(-d.y, d.x, 0, 1 + d.z);
			float norm = (float)System.Math.Sqrt(d.y * d.y + d.x * d.x + half.w * half.w);
			rotation = norm < 1e-6f ? new Quaternion(0, 1, 0, 0) : new Quaternion(half.x / norm, half.y / norm, 0, half.w / norm);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf => active;
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && active) {
				Engine.Send(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		/// <summary>
		/// A tag that is not defined just matches nothing in this stub, whereas Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();
	}
}
