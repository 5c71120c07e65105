// Stand-in for the Unity engine (not Unity's code): the part of Unity that plays the game - frames, messages by name,
// coroutines, physics, scenes - with time, input, screen, files and logs. Engine, Input.axes/mouseDown and
// GUI.drawn are for the host (the example, the tests): laying scenes, feeding input, running frames, reading the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		const float step = 0.02f;   // one frame, in seconds
		public static (string name, Action lay)[] scenes;   // the build's scene list, in order
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Scene scene;
		internal static int sceneToLoad = -1;
		static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed && o.active);

		internal static void Send(MonoBehaviour target, string message, params object[] args) =>
			target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

		static void Tell(GameObject target, string message, object arg) {
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>()) {
				Send(behaviour, message, arg);
			}
		}

		// Calls the message on each enabled behaviour of an active object that has started (or, for Start, has not).
		static void Call(string message) {
			foreach (MonoBehaviour b in Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
				if (b.enabled && b.gameObject.active && !b.gone && b.started == (message != "Start")) {
					b.started = true;
					Send(b, message);
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) {
				routines.Add((owner, routine));
			}
		}

		public static void Frame() {
			Call("Start");
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.realtime += step;
			Call("FixedUpdate");
			Physics();
			Call("Update");
			foreach (var r in routines.ToList()) {
				if (r.owner.gone || (!(r.routine.Current is WaitForSecondsRealtime wait && wait.until > Time.realtime) && !r.routine.MoveNext())) {
					routines.Remove(r);
				}
			}
			Call("OnGUI");
			objects.RemoveAll(o => o.destroyed);
			if (sceneToLoad >= 0) {
				objects.ForEach(o => o.destroyed = !o.kept);
				objects.RemoveAll(o => o.destroyed);
				touching.Clear();
				scene = new Scene { name = scenes[sceneToLoad].name, buildIndex = sceneToLoad };
				sceneToLoad = -1;
				Time.timeSinceLevelLoad = 0;
				scenes[scene.buildIndex].lay();
			}
		}

		// Runs frames for the given seconds, or until the condition holds; says whether it held.
		public static bool Run(float seconds, Func<bool> until = null) {
			for (int n = (int)Math.Round(seconds / step); n > 0 && until?.Invoke() != true; n--) {
				Frame();
			}
			return until?.Invoke() == true;
		}

		// Clears every object, coroutine, input and clock (tests start from nothing).
		public static void Clear() {
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			routines.Clear();
			touching.Clear();
			sceneToLoad = -1;
			Time.time = Time.timeSinceLevelLoad = Time.realtime = 0;
			Time.timeScale = 1;
			Input.axes.Clear();
			Input.mouseDown = false;
		}

		// Moves the rigidbodies by their velocity, then sends the trigger and collision messages of boxes that start or stop overlapping.
		static void Physics() {
			foreach (Rigidbody rb in Live().Select(o => o.GetComponent<Rigidbody>()).Where(rb => rb != null).ToList()) {
				if (rb.useGravity) {
					rb.velocity.y -= 9.81f * Time.deltaTime;
				}
				rb.position = rb.position + rb.velocity * Time.deltaTime;
			}
			Collider[] colliders = Live().Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) {
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
					string message = null;
					if (Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z) {
						if (touching.Add((a, b))) {
							message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
						}
					} else if (touching.Remove((a, b)) && trigger) {
						message = "OnTriggerExit";
					}
					if (message != null) {
						Tell(a.gameObject, message, trigger ? b : new Collision { gameObject = b.gameObject });
						Tell(b.gameObject, message, trigger ? a : new Collision { gameObject = a.gameObject });
					}
				}
			}
		}
	}

	public static class Time {
		public static float deltaTime, time, timeSinceLevelLoad, timeScale = 1;
		internal static float realtime;
	}

	public class WaitForSecondsRealtime {
		internal float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtime + time; }
	}

	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static bool GetMouseButton(int button) => mouseDown;
	}

	public struct Touch { }

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application {
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
		public static string persistentDataPath {
			get { Directory.CreateDirectory(path); return path; }
			set => path = value;
		}
	}

	// Finds path + image extension under the Resources folder beside the program.
	public static class Resources {
		public static T Load<T>(string path) where T : Object, new() {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return File.Exists(file + ".png") || File.Exists(file + ".jpg") ? new T { name = Path.GetFileName(path) } : null;
		}
	}

	// No renderer here: the capture is a blank 1x1 image.
	public static class ScreenCapture {
		public static void CaptureScreenshot(string filename) {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
		public int buildIndex;
	}

	public static class SceneManager {
		public static Scene GetActiveScene() => Engine.scene;
		public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
		public static void LoadScene(string sceneName) =>
			LoadScene(Array.FindIndex(Engine.scenes, s => string.Equals(s.name, sceneName, StringComparison.OrdinalIgnoreCase)));
	}
}
