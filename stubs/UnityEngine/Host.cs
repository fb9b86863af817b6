// Stand-in for the Unity engine's player loop. Host is not Unity API: it is the side that play/ and the tests
// drive - load a scene built in code, run frames, tap, hold keys, set the screen, device, data folder,
// language and random seed, and clear everything between runs. The rest of this file is the engine's own
// scheduling (messages, Invoke, coroutines, triggers, destruction). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameRate = 60;
		/// <summary>Exceptions thrown by scripts. Each is printed and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static SystemLanguage Language = SystemLanguage.English;
		public static int? Cores, MemoryMB;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static bool loading;
		internal static double time;
		internal static long frame;
		internal static bool tapPending;

		internal sealed class Invocation
		{
			public readonly MonoBehaviour owner;
			public readonly string method;
			public double due;
			public readonly float repeat;
			public Invocation(MonoBehaviour owner, string method, double due, float repeat) { this.owner = owner; this.method = method; this.due = due; this.repeat = repeat; }
		}

		// ---- the host's side ----

		/// <summary>Destroys every object, clears time, input and the scheduler, points persistentDataPath at
		/// dataDir, and puts the static fields of the stand-ins and of the given assemblies back to their
		/// start values, as a fresh launch of the program would.</summary>
		public static void Reset(string dataDir, params Assembly[] resetStatics)
		{
			PlayerPrefs.Flush();
			foreach (var o in objects) o.destroyed = true;
			foreach (var c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); touching.Clear();
			Errors.Clear();
			foreach (var asm in resetStatics.Append(typeof(Host).Assembly).Distinct()) ResetStatics(asm);
			Application.persistentDataPath = dataDir;
		}

		static readonly Dictionary<FieldInfo, object> initialValues = new Dictionary<FieldInfo, object>();

		/// <summary>The first call keeps each static field's start value; later calls put it back, with fresh
		/// copies of arrays and collections.</summary>
		static void ResetStatics(Assembly asm)
		{
			foreach (Type t in asm.GetTypes())
			{
				if (t.IsGenericTypeDefinition || t.Name.Contains("<") || t == typeof(Host)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!initialValues.TryGetValue(f, out object v))
					{
						RuntimeHelpers.RunClassConstructor(t.TypeHandle);
						initialValues[f] = f.GetValue(null);
						continue;
					}
					if (v is Array a) v = a.Clone();
					else if (v != null && !(v is string) && !v.GetType().IsValueType && v.GetType().GetConstructor(Type.EmptyTypes) != null)
						v = Activator.CreateInstance(v.GetType());
					f.SetValue(null, v);
				}
			}
			if (asm == typeof(Host).Assembly) { Language = SystemLanguage.English; Cores = null; MemoryMB = null; time = 0; frame = 0; tapPending = false; loading = false; }
		}

		/// <summary>Objects made inside build form the scene: once it returns, every Awake (with OnEnable)
		/// of the active ones runs, in the order they were made; Start waits for the first frame.</summary>
		public static void Load(Action build)
		{
			int first = objects.Count;
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (var go in objects.Skip(first).ToArray())
				if (go.activeInHierarchy) foreach (var c in go.components.ToArray()) Wake(c);
		}

		public static void Tap() { tapPending = true; }
		public static void HoldKey(KeyCode key) { Input.held.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.held.Remove(key); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetDevice(int cores, int memoryMB) { Cores = cores; MemoryMB = memoryMB; }
		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * FrameRate); n > 0; n--) Frame();
		}

		/// <summary>One frame: time, pending Starts, physics and triggers, Update, due Invokes and
		/// coroutines, OnPostRender on cameras, then the objects destroyed during the frame go.</summary>
		public static void Frame()
		{
			frame++;
			float dt = 1f / FrameRate;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			Input.mouseDown = tapPending;
			tapPending = false;

			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.started && Live(mb))
				{
					mb.started = true;
					Send(mb, "Start", null, false);
				}

			// Movement and triggers run once per rendered frame, and no FixedUpdate or LateUpdate
			// message is ever sent, unlike Unity, which sends both.
			Physics();

			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && mb.started && Live(mb)) Send(mb, "Update", null, false);

			foreach (var inv in invokes.Where(i => i.due <= time).OrderBy(i => i.due).ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
				if (!inv.owner.destroyed && !Send(inv.owner, inv.method, null, false))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}

			foreach (var co in coroutines.ToArray())
				if (coroutines.Contains(co) && frame >= co.resumeFrame && time >= co.resumeAt) Step(co);

			foreach (var cam in components.OfType<Camera>().ToArray())
				if (Live(cam))
					foreach (var mb in cam.gameObject.GetComponents<MonoBehaviour>()) Send(mb, "OnPostRender", null, false);

			foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Input.mouseDown = false;
			PlayerPrefs.Flush();
		}

		// ---- the engine's side ----

		static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour mb)
			{
				Send(mb, "Awake", null, false);
				if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null, false);
			}
		}

		internal static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
			{
				if (!c.awoken) Wake(c);
				else if (c is MonoBehaviour mb && mb.enabled) Send(mb, "OnEnable", null, false);
			}
			foreach (var child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) WakeTree(child.gameObject);
		}

		/// <summary>An object switched off stops its coroutines and leaves its triggers without OnTriggerExit.</summary>
		internal static void SleepTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken)
				{
					coroutines.RemoveAll(co => co.owner == (object)mb);
					if (mb.enabled) Send(mb, "OnDisable", null, false);
				}
			foreach (var child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) SleepTree(child.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.transform.Detach();
				foreach (var c in go.components.ToArray()) Remove(c);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c) Remove(c);
			else o.destroyed = true;
		}
		static void Remove(Component c)
		{
			// Only OnDestroy is sent here, whereas Unity first sends OnDisable to an enabled
			// behaviour on an active object that is being destroyed.
			if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy", null, false);
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			components.Remove(c);
			invokes.RemoveAll(i => i.owner == (object)c);
			coroutines.RemoveAll(co => co.owner == (object)c);
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				best = ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			methodCache[key] = best;
			return best;
		}

		/// <summary>Calls the named method of the behaviour, private ones included; false when it has none.</summary>
		internal static bool Send(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg && arg != null);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			return true;
		}

		static object Convert(object arg, Type to)
		{
			if (arg == null || to.IsInstanceOfType(arg)) return arg;
			return System.Convert.ChangeType(arg, to);
		}

		internal static void Report(Exception ex)
		{
			Errors.Add(ex);
			Console.Error.WriteLine(ex);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception ex) { Report(ex); more = false; }
			if (!more) { coroutines.Remove(co); return; }
			co.resumeFrame = frame + 1;
			// Any yielded value other than WaitForSeconds, including a nested Coroutine or
			// IEnumerator, resumes on the next frame, whereas Unity waits for a yielded coroutine
			// to finish.
			co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
		}

		static void Physics()
		{
			float dt = Time.deltaTime;
			// A velocity moves the object with no gravity or drag, unlike a Unity Rigidbody with
			// useGravity set, which also falls.
			foreach (var rb in components.OfType<Rigidbody>().ToArray())
				if (rb.gameObject.activeInHierarchy && rb.velocity != Vector3.zero) rb.transform.position = rb.transform.position + rb.velocity * dt;

			var live = components.OfType<Collider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (a.Overlaps(b)) now.Add((a, b));
				}
			foreach (var pair in touching.ToArray())
				if (!now.Contains(pair))
				{
					touching.Remove(pair);
					if (Alive(pair.Item1) && Alive(pair.Item2)) Trigger(pair, "OnTriggerExit");
				}
			foreach (var pair in now)
				if (touching.Add(pair)) Trigger(pair, "OnTriggerEnter");
		}
		static bool Alive(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }
		/// <summary>A pair with a trigger in it gets OnTriggerEnter / OnTriggerExit; two solid colliders
		/// get OnCollisionEnter when they meet.</summary>
		static void Trigger((Collider, Collider) pair, string message)
		{
			bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
			// Two solid colliders only ever get OnCollisionEnter, and no OnCollisionExit,
			// OnCollisionStay or OnTriggerStay is sent, unlike Unity, which sends all three.
			if (!trigger && message != "OnTriggerEnter") return;
			foreach (var mb in pair.Item1.gameObject.GetComponents<MonoBehaviour>())
				Send(mb, trigger ? message : "OnCollisionEnter", trigger ? (object)pair.Item2 : new Collision { collider = pair.Item2 }, true);
			foreach (var mb in pair.Item2.gameObject.GetComponents<MonoBehaviour>())
				Send(mb, trigger ? message : "OnCollisionEnter", trigger ? (object)pair.Item1 : new Collision { collider = pair.Item1 }, true);
		}

		// ---- Instantiate ----

		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			bool wasLoading = loading;
			loading = true;
			var copy = new GameObject(src.name);
			map[src] = copy;
			map[src.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			if (!src.activeSelf) copy.SetActive(false);
			foreach (var c in src.components.Skip(1).ToArray())
			{
				Component cc = copy.AddComponent(c.GetType());
				map[c] = cc;
				// Only public fields are copied, and arrays or collections of plain values stay
				// shared with the source, whereas Unity's Instantiate copies serialized fields,
				// including private ones marked SerializeField, into new arrays and lists.
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic) f.SetValue(cc, f.GetValue(c));
				if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
			}
			foreach (var child in src.transform.children.ToArray()) CloneTree(child.gameObject, copy.transform, map);
			loading = wasLoading;
			return copy;
		}

		internal static void RemapFields(Dictionary<Object, Object> map)
		{
			foreach (var cc in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				for (Type t = cc.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(cc);
						if (v is Object o && map.TryGetValue(o, out Object to)) f.SetValue(cc, to);
						else if (v is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
						{
							var copy = (Array)arr.Clone();
							for (int i = 0; i < copy.Length; i++)
								if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object te)) copy.SetValue(te, i);
							f.SetValue(cc, copy);
						}
					}
		}
	}
}
