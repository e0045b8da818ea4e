// Stand-in for the Unity 4.6 engine (UnityEngine), not the engine itself: one static world that runs
// the game's scripts as Unity does (scene loads, Awake/OnEnable/Start/Update, coroutines, Invoke,
// Instantiate, deferred Destroy, Find, sphere contacts, time scale). No rendering, physics solver,
// path finding or sound device. Only the members that src/ and example/ call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	/// <summary>
	/// The host's side of the engine: scene registry, the frame loop, the world and its callbacks.
	/// </summary>
	public static class Engine {
		public const float Step = 0.02f;
		public static bool quit;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static bool building;
		internal static int ids;
		static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Timer> timers = new List<Timer>();
		static List<Object> doomed = new List<Object>();
		static HashSet<long> touching = new HashSet<long>();
		internal static int pendingLevel = -1;
		internal static AsyncOperation loading;
		static int frame;

		class Timer { public float at; public Object owner; public Action act; }

		public static void AddScene(int index, string name, Action build) {
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		internal static int SceneIndex(string name) {
			return scenes.First(s => s.Value.Key == name).Key;
		}

		/// <summary>Takes a built object out of the world: a prefab, used only as an Instantiate source.</summary>
		public static GameObject MakePrefab(GameObject go) {
			roots.Remove(go);
			return go;
		}

		public static void ReleaseKey(KeyCode key) {
			Input.released = key;
		}

		public static void Frames(int n) {
			for (int i = 0; i < n; i++)
				Frame();
		}

		/// <summary>Runs frames for that many seconds of unscaled time, so a paused game still advances.</summary>
		public static void Run(float seconds) {
			Frames((int)Math.Ceiling(seconds / Step - 0.001f));
		}

		public static void Frame() {
			frame++;
			// In this stub deltaTime is a fixed 0.02 s times timeScale, whatever real time passes;
			// in Unity it is the measured length of the last frame.
			Time.deltaTime = Step * Time.timeScale;
			List<GameObject> world = World();
			foreach (GameObject go in world)
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
					if (!b.started && b.awoken && b.enabled && !b.Dead && go.activeInHierarchy) {
						b.started = true;
						Call(b, "Start");
					}
			foreach (GameObject go in world)
				foreach (Component c in go.components.ToArray())
					if (!c.Dead && go.activeInHierarchy && c.enabled) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b == null)
							c.Tick();
						else if (b.started)
							Call(b, "Update");
					}
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner.Dead)
					coroutines.Remove(co);
				else if (co.Ready(frame))
					Resume(co);
			foreach (Timer t in timers.Where(t => t.at <= Time.time).ToArray()) {
				timers.Remove(t);
				if (ReferenceEquals(t.owner, null) || !t.owner.Dead)
					t.act();
			}
			// Overlaps are tested after Update, coroutines and timers. In Unity the physics step
			// and its trigger and collision messages come before Update in a frame.
			Contacts();
			if (loading != null) {
				// Progress grows by a quarter each frame whatever the scene, so a load always
				// finishes on its fourth frame; Unity's progress follows the real load.
				loading.progress = Math.Min(1f, loading.progress + 0.25f);
				if (loading.progress >= 1f) {
					pendingLevel = loading.level;
					loading.isDone = true;
					loading = null;
				}
			}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				Switch(level);
			}
			foreach (Object o in doomed.ToArray())
				DestroyNow(o);
			doomed.Clear();
			Time.time += Time.deltaTime;
			// realtimeSinceStartup advances by the fixed step and not by a clock; in Unity it
			// reads real time.
			Time.realtimeSinceStartup += Step;
			Input.released = KeyCode.None;
		}

		static void Switch(int level) {
			foreach (GameObject go in roots.ToArray())
				if (!go.kept)
					DestroyNow(go);
			Application.loadedLevel = level;
			List<GameObject> kept = roots.ToList();
			building = true;
			try {
				scenes[level].Value();
			} finally {
				building = false;
			}
			foreach (GameObject go in roots.Except(kept).ToArray())
				Wake(go);
		}

		/// <summary>The active objects of the world, parents before children.</summary>
		internal static List<GameObject> World() {
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject go in roots.ToArray())
				Collect(go, all);
			return all;
		}

		static void Collect(GameObject go, List<GameObject> all) {
			if (!go.activeSelf || go.Dead)
				return;
			all.Add(go);
			foreach (Transform t in go.transform.children)
				Collect(t.gameObject, all);
		}

		internal static bool InWorld(GameObject go) {
			Transform t = go.transform;
			while (t.parent != null)
				t = t.parent;
			return roots.Contains(t.gameObject);
		}

		/// <summary>Awake (once) and OnEnable for the behaviours that an activation or a load brings in.</summary>
		internal static void Wake(GameObject go) {
			if (building || !go.activeInHierarchy || !InWorld(go))
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (!b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
				Call(b, "OnEnable");
			}
			foreach (Transform t in go.transform.children.ToArray())
				Wake(t.gameObject);
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls a script's method by name, private ones too; an exception is logged, as Unity does.</summary>
		internal static void Call(Component c, string name, params object[] args) {
			string key = c.GetType().FullName + "." + name + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			// A method the script lacks is skipped without a word. Unity's SendMessage logs an
			// error when no script on the object has the method.
			if (m == null)
				return;
			try {
				m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Log(e.InnerException);
			}
		}

		internal static void Log(Exception e) {
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace.Split('\n')[0]);
		}

		internal static void Send(GameObject go, string name, params object[] args) {
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.Dead)
					Call(b, name, args);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Log(e);
				more = false;
			}
			if (!more) {
				coroutines.Remove(co);
				return;
			}
			co.wait = co.routine.Current;
			co.frame = frame;
			WaitForSeconds w = co.wait as WaitForSeconds;
			if (w != null)
				co.until = Time.time + w.seconds;
			if (!coroutines.Contains(co))
				coroutines.Add(co);
		}

		internal static void After(float delay, Object owner, Action act) {
			timers.Add(new Timer { at = Time.time + delay, owner = owner, act = act });
		}

		internal static void Destroy(Object o, float delay) {
			if (delay > 0)
				After(delay, null, () => doomed.Add(o));
			else
				doomed.Add(o);
		}

		/// <summary>
		/// No OnDisable or OnDestroy message reaches the destroyed behaviours, unlike Unity, which
		/// sends both.
		/// </summary>
		static void DestroyNow(Object o) {
			GameObject go = o as GameObject;
			if (go == null) {
				o.destroyed = true;
				Component c = o as Component;
				if (c != null)
					c.gameObject.components.Remove(c);
				return;
			}
			if (go.destroyed)
				return;
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform t in go.transform.children)
				MarkDestroyed(t.gameObject);
		}

		/// <summary>Begins of overlap between the active colliders' spheres, each pair once per contact.</summary>
		static void Contacts() {
			Collider[] all = World().SelectMany(go => go.components.OfType<Collider>()).Where(c => !c.Dead && c.enabled).ToArray();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius)
						continue;
					long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
					now.Add(key);
					if (touching.Contains(key))
						continue;
					// Only Enter messages exist here, and neither object needs a Rigidbody. Unity
					// also sends Stay and Exit messages, and raises them only when one of the pair
					// has a Rigidbody.
					if (a.isTrigger || b.isTrigger) {
						Send(a.gameObject, "OnTriggerEnter", b);
						Send(b.gameObject, "OnTriggerEnter", a);
					} else {
						Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b });
						Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a });
					}
				}
			touching = now;
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject src = OwnerOf(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			Wake(copy);
			return map[original];
		}

		/// <summary>The object itself, or the one that a component sits on.</summary>
		internal static GameObject OwnerOf(Object o) {
			return o as GameObject ?? ((Component)o).gameObject;
		}

		/// <summary>A reference into the copied hierarchy points at the copy, as Unity's Instantiate does.</summary>
		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object m;
			if (!ReferenceEquals(o, null))
				return map.TryGetValue(o, out m) ? m : o;
			Array a = value as Array;
			// Arrays of other element types, and all other reference fields, stay shared between
			// the original and the copy. Unity's Instantiate gives the copy its own serialized
			// arrays and lists.
			if (a == null || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
				return value;
			a = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++)
				a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.SetActive(src.activeSelf);
			if (parent != null)
				go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform)) {
					Component k = c.Copy();
					k.gameObject = go;
					go.components.Add(k);
					map[c] = k;
				}
			foreach (Transform t in src.transform.children)
				Copy(t.gameObject, go.transform, map);
			return go;
		}

		/// <summary>The renderer's stand-in: what a screen would show, the active objects and their UI values.</summary>
		public static string Screen() {
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in World()) {
				int depth = 0;
				for (Transform t = go.transform.parent; t != null; t = t.parent)
					depth++;
				sb.Append(new string(' ', depth * 2)).Append(go.name);
				foreach (string shown in go.components.Select(c => c.Show()).Where(x => x != null))
					sb.Append(" [").Append(shown.Replace("\n", " ")).Append(']');
				sb.Append('\n');
			}
			return sb.ToString();
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;
		internal int id = ++Engine.ids;

		internal virtual bool Dead {
			get { return destroyed; }
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.Dead;
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		/// <summary>Unity's null: a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return id;
		}

		public override string ToString() {
			return name;
		}

		public static Object Instantiate(Object original) {
			Transform t = Engine.OwnerOf(original).transform;
			return Engine.Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) {
			Engine.Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t) {
			Engine.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target) {
			Engine.OwnerOf(target).kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Engine.World().SelectMany(go => go.components).OfType<T>().FirstOrDefault(c => c);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			// Deactivating sends no OnDisable, unlike Unity, which calls it on each enabled
			// behaviour that goes inactive.
			active = value;
			if (!was && activeInHierarchy)
				Engine.Wake(this);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault(c => !c.Dead);
		}

		public T[] GetComponents<T>() where T : Component {
			return components.OfType<T>().Where(c => !c.Dead).ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			// Neither Awake nor OnEnable runs here, so Frame's Start check waits until a later
			// Wake reaches this object. Unity runs Awake and OnEnable inside AddComponent when the
			// object is active.
			return c;
		}

		public static GameObject Find(string name) {
			// Only whole names match; Unity's Find also accepts a path such as Parent/Child.
			return Engine.World().FirstOrDefault(go => go.name == name);
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.World().FirstOrDefault(go => go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.World().Where(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public bool enabled = true;

		internal override bool Dead {
			get { return destroyed || gameObject.destroyed; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		/// <summary>Calls the method on every script of this object, private ones too.</summary>
		public void SendMessage(string methodName) {
			Engine.Send(gameObject, methodName);
		}

		internal virtual Component Copy() {
			// MemberwiseClone copies every field, private and non-serialized ones too, whereas
			// Unity's Instantiate copies only serialized fields.
			Component c = (Component)MemberwiseClone();
			c.id = ++Engine.ids;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
				b.awoken = b.started = false;
			return c;
		}

		/// <summary>Engine components' own per-frame work.</summary>
		internal virtual void Tick() {
		}

		/// <summary>What the renderer's listing shows of this component, or null.</summary>
		internal virtual string Show() {
			return null;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public static void print(object message) {
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine);
		}

		public void Invoke(string methodName, float time) {
			Engine.After(time, this, () => Engine.Call(this, methodName));
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;

		/// <summary>yield null waits a frame, WaitForSeconds scaled time, WWW and AsyncOperation until done.</summary>
		internal bool Ready(int now) {
			if (now <= frame)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= until;
			if (wait is WWW)
				return ((WWW)wait).Finish();
			if (wait is AsyncOperation)
				return ((AsyncOperation)wait).isDone;
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class AsyncOperation {
		internal int level;
		public float progress;
		public bool isDone;
	}

	/// <summary>
	/// A real HTTP GET in the background. WWW_HOST (an origin such as http://127.0.0.1:8765) replaces the
	/// scheme, host and port of every request. A coroutine that yields it resumes once it is done.
	/// </summary>
	public class WWW : IDisposable {
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task task;
		HttpResponseMessage response;
		public string text;
		public string error;

		public WWW(string url) {
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host))
				url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
			task = Task.Run(async () => {
				try {
					response = await client.GetAsync(url);
					response.EnsureSuccessStatusCode();
					text = await response.Content.ReadAsStringAsync();
				} catch (Exception e) {
					error = e.Message;
				}
			});
		}

		public bool isDone {
			get { return task.IsCompleted; }
		}

		internal bool Finish() {
			// This blocks the frame until the request ends, so a yielded WWW always resumes on the
			// next frame; in Unity the frames keep running during the download.
			task.Wait();
			return true;
		}

		/// <summary>Releases the response that the request holds.</summary>
		public void Dispose() {
			if (response != null)
				response.Dispose();
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform up;

		/// <summary>Keeps the local position, unlike Unity's default; the scenes set it after the parent.</summary>
		public Transform parent {
			get { return up; }
			set {
				if (up != null)
					up.children.Remove(this);
				else
					Engine.roots.Remove(gameObject);
				up = value;
				if (value != null)
					value.children.Add(this);
				else
					Engine.roots.Add(gameObject);
			}
		}

		public Vector3 position {
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation {
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public void LookAt(Transform target) {
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.magnitude > 0)
				rotation = Quaternion.LookRotation(d);
		}

		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		public void Rotate(Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object o) {
			return o is Vector3 && this == (Vector3)o;
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}

		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(p.x, p.y, p.z);
		}

		public static Quaternion Inverse(Quaternion q) {
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		/// <summary>Unity's order: z, then x, then y.</summary>
		public static Quaternion Euler(Vector3 e) {
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);
		}

		public static Quaternion LookRotation(Vector3 forward) {
			float m = forward.magnitude;
			double yaw = Math.Atan2(forward.x, forward.z) * 180 / Math.PI;
			double pitch = -Math.Asin(forward.y / m) * 180 / Math.PI;
			return Euler(new Vector3((float)pitch, (float)yaw, 0));
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Random {
		static System.Random rng = new System.Random();

		/// <summary>max is excluded; min when the two are equal.</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : rng.Next(min, max);
		}
	}

	/// <summary>Kept in memory for the run, with Unity's defaults.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static KeyCode released;

		/// <summary>True in the frame that the host releases the key.</summary>
		public static bool GetKeyUp(KeyCode key) {
			return key == released;
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) {
			Engine.pendingLevel = index;
		}

		public static AsyncOperation LoadLevelAsync(int index) {
			return Engine.loading = new AsyncOperation { level = index };
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			return LoadLevelAsync(Engine.SceneIndex(name));
		}

		/// <summary>Tells every behaviour OnApplicationQuit and ends the run.</summary>
		public static void Quit() {
			foreach (GameObject go in Engine.World())
				Engine.Send(go, "OnApplicationQuit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) {
			// This only logs; Unity opens the address in the system's browser.
			Debug.Log("[OpenURL] " + url);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	/// <summary>No sound device: it prints what it plays.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("[Audio] " + gameObject.name + " plays " + clip);
		}

		public void Play() {
			isPlaying = true;
			Debug.Log("[Audio] " + gameObject.name + " plays " + clip);
		}

		public void Stop() {
			isPlaying = false;
			Debug.Log("[Audio] " + gameObject.name + " stops " + clip);
		}
	}

	public struct AnimatorStateInfo {
	}

	/// <summary>No animation: bools and triggers are stored and read back.</summary>
	public class Animator : Behaviour {
		Dictionary<string, bool> values = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetTrigger(string name) { values[name] = true; }
		public bool GetBool(string name) { bool v; return values.TryGetValue(name, out v) && v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

		internal override Component Copy() {
			Animator a = (Animator)base.Copy();
			a.values = new Dictionary<string, bool>(values);
			return a;
		}
	}

	/// <summary>No path finding: it moves its object straight toward the destination at its speed.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		/// <summary>
		/// Acceleration is stored but never read, so Tick moves at full speed from the first frame,
		/// while Unity's agent speeds up at this rate.
		/// </summary>
		public float acceleration = 8;
		public float stoppingDistance;
		public Vector3 destination;
		bool moving;

		public bool SetDestination(Vector3 target) {
			destination = target;
			moving = true;
			// This always reports success; Unity returns false when no path can be requested.
			return true;
		}

		internal override void Tick() {
			if (moving && Vector3.Distance(transform.position, destination) > stoppingDistance)
				transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

	/// <summary>A sphere around the object's position.</summary>
	public class Collider : Component {
		public bool isTrigger;
		public float radius = 0.5f;

		internal override string Show() {
			return "at " + transform.position;
		}
	}

	public class Collision {
		public GameObject gameObject;
		public Collider collider;
	}

	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute {
		public SpaceAttribute(float height) {
		}
	}

	public class TooltipAttribute : Attribute {
		public TooltipAttribute(string tooltip) {
		}
	}
}
