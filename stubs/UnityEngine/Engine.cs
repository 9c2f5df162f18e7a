// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, coroutines, Time,
// Application, Debug and Random. Engine is what the host calls where Unity would run the game:
// it registers scene builders, loads the first scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody> ();
		internal static readonly List<Collider> colliders = new List<Collider> ();
		internal static readonly List<Animator> animators = new List<Animator> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<Object> destroyQueue = new List<Object> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<AsyncOperation> loading = new List<AsyncOperation> ();
		static string pendingLoad;
		internal static bool building;
		public static int frameCount { get; private set; }
		public static string sceneName { get; private set; }

		// Clears the whole world, for a fresh start.
		public static void Reset ()
		{
			foreach (GameObject go in objects)
				MarkDestroyed (go);
			objects.Clear ();
			behaviours.Clear ();
			bodies.Clear ();
			colliders.Clear ();
			animators.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			loading.Clear ();
			Physics.pairs.Clear ();
			pendingLoad = null;
			frameCount = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Input.Clear ();
		}

		public static void RegisterScene (string name, Action builder)
		{
			scenes [name] = builder;
		}

		// Marks a built object as a prefab: not in the scene, only cloned by Instantiate.
		public static GameObject Prefab (GameObject go)
		{
			go.asset = true;
			Untrack (go);
			return go;
		}

		static void Untrack (GameObject go)
		{
			objects.Remove (go);
			foreach (Component c in go.components) {
				behaviours.Remove (c as MonoBehaviour);
				bodies.Remove (c as Rigidbody);
				colliders.Remove (c as Collider);
				animators.Remove (c as Animator);
			}
			foreach (Transform child in go.transform.children)
				Untrack (child.gameObject);
		}

		public static void LoadScene (string name)
		{
			pendingLoad = name;
			EndOfFrame ();
		}

		// The enabled behaviours of that kind on active objects, in the order they were made.
		public static List<T> Find<T> () where T : Behaviour
		{
			List<T> found = new List<T> ();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (T b in go.GetComponents<T> ())
						if (b.enabled)
							found.Add (b);
			return found;
		}

		internal static void Register (GameObject go)
		{
			objects.Add (go);
		}

		internal static void Track (Component c)
		{
			if (c is MonoBehaviour)
				behaviours.Add ((MonoBehaviour)c);
			if (c is Rigidbody)
				bodies.Add ((Rigidbody)c);
			if (c is Collider)
				colliders.Add ((Collider)c);
			if (c is Animator)
				animators.Add ((Animator)c);
		}

		// Awake on every script of the object and its children that is live and not yet awake.
		internal static void AwakeTree (GameObject go)
		{
			if (building || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awakened && !b.IsDestroyed) {
					b.awakened = true;
					Invoke (b, "Awake", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray ())
				AwakeTree (child.gameObject);
		}

		static bool Runs (MonoBehaviour b)
		{
			return b.started && b.enabled && !b.IsDestroyed && b.gameObject.activeInHierarchy;
		}

		// One frame: Start, fixed step and physics, Update, coroutines, animation events, then
		// the destroys and a pending scene load.
		public static void Step ()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (b.awakened && !b.started && b.enabled && !b.IsDestroyed && b.gameObject.activeInHierarchy && !b.gameObject.pendingDestroy) {
					b.started = true;
					Invoke (b, "Start", null);
				}
			// Each frame runs FixedUpdate and one physics step exactly once, or not at all at
			// timeScale 0. Unity may run zero or several fixed steps in one frame.
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour b in behaviours.ToArray ())
					if (Runs (b))
						Invoke (b, "FixedUpdate", null);
				Physics.Step (FixedStep);
			}
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (Runs (b))
					Invoke (b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray ())
				if (c.resumeFrame <= frameCount && c.resumeAt <= Time.time + 1e-6)
					Resume (c);
			Animator.Step ();
			EndOfFrame ();
			Input.EndFrame ();
		}

		public static void Run (float seconds)
		{
			int frames = (int)Math.Round (seconds / FixedStep);
			for (int i = 0; i < frames; i++)
				Step ();
		}

		static void EndOfFrame ()
		{
			FlushDestroys ();
			foreach (AsyncOperation op in loading.ToArray ())
				if (op.allowSceneActivation && pendingLoad == null)
					pendingLoad = op.sceneName;
			if (pendingLoad != null) {
				string name = pendingLoad;
				pendingLoad = null;
				Load (name);
				FlushDestroys ();
			}
			objects.RemoveAll (o => o.destroyed);
			behaviours.RemoveAll (b => b.IsDestroyed);
			bodies.RemoveAll (b => b.IsDestroyed);
			colliders.RemoveAll (c => c.IsDestroyed);
			animators.RemoveAll (a => a.IsDestroyed);
		}

		static void Load (string name)
		{
			loading.Clear ();
			Action builder;
			if (!scenes.TryGetValue (name, out builder)) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded: it is not in the build.");
				return;
			}
			foreach (GameObject go in objects.ToArray ())
				if (go.transform.parent == null && !go.keep)
					MarkDestroyed (go);
			sceneName = name;
			building = true;
			try {
				builder ();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.ToArray ())
				if (go.transform.parent == null)
					AwakeTree (go);
		}

		internal static void QueueDestroy (Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
				go.pendingDestroy = true;
			destroyQueue.Add (obj);
		}

		static void FlushDestroys ()
		{
			while (destroyQueue.Count > 0) {
				Object[] queue = destroyQueue.ToArray ();
				destroyQueue.Clear ();
				foreach (Object obj in queue) {
					if (obj is GameObject) {
						GameObject go = (GameObject)obj;
						if (go.transform.parent != null)
							go.transform.parent.children.Remove (go.transform);
						MarkDestroyed (go);
					} else {
						Component c = (Component)obj;
						c.destroyed = true;
						c.gameObject.components.Remove (c);
					}
				}
			}
		}

		static void MarkDestroyed (GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed (child.gameObject);
		}

		// Calls a method by name, private ones too; an exception is logged as Unity does and
		// the frame goes on.
		internal static object Invoke (MonoBehaviour b, string methodName, object value)
		{
			MethodInfo m = FindMethod (b.GetType (), methodName);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters ();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
				args [0] = value == null || ps [0].ParameterType.IsInstanceOfType (value) ? value : Convert.ChangeType (value, ps [0].ParameterType);
			try {
				return m.Invoke (b, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>> ();

		static MethodInfo FindMethod (Type t, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methods.TryGetValue (t, out cache))
				methods [t] = cache = new Dictionary<string, MethodInfo> ();
			MethodInfo m;
			if (cache.TryGetValue (name, out m))
				return m;
			for (Type s = t; s != null && m == null; s = s.BaseType)
				foreach (MethodInfo mi in s.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters ().Length <= 1) {
						m = mi;
						break;
					}
			cache [name] = m;
			return m;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, string methodName, object value)
		{
			IEnumerator routine = Invoke (owner, methodName, value) as IEnumerator;
			if (routine == null)
				return null;
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (c);
			Resume (c);
			return c;
		}

		static void Resume (Coroutine c)
		{
			bool more;
			if (c.owner.IsDestroyed || !c.owner.gameObject.activeInHierarchy) {
				coroutines.Remove (c);
				return;
			}
			try {
				more = c.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more) {
				coroutines.Remove (c);
				return;
			}
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, an
			// AsyncOperation included, resumes it on the next frame, whereas Unity waits until the
			// operation is done.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
			c.resumeFrame = frameCount + 1;
		}

		internal static void LoadLevelAsync (AsyncOperation op)
		{
			loading.Add (op);
		}

		internal static void LoadLevel (string name)
		{
			pendingLoad = name;
		}

		// A copy of the object with its components and children; references inside the copied
		// hierarchy point to the copies. Awake runs on the copy before it is returned.
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject;
			if (source == null)
				source = ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CloneTree (source, null, map);
			copy.name = source.name + "(Clone)";
			// The copy of a prefab is always made active, even if the prefab itself was set
			// inactive. Unity's Instantiate keeps the original's active state.
			if (source.asset)
				copy.activeSelf = true;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			AwakeTree (copy);
			return original is GameObject ? (Object)copy : map [original];
		}

		static GameObject CloneTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			Transform t = (Transform)Activator.CreateInstance (source.transform.GetType (), true);
			GameObject copy = new GameObject (source.name, t);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map [source] = copy;
			map [source.transform] = t;
			objects.Add (copy);
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.IsDestroyed) {
					Component cc = (Component)Activator.CreateInstance (c.GetType (), true);
					copy.Attach (cc);
					map [c] = cc;
				}
			if (parent != null)
				t.SetParent (parent, false);
			foreach (Transform child in source.transform.children)
				if (!child.IsDestroyed)
					CloneTree (child.gameObject, t, map);
			return copy;
		}

		static readonly Assembly stubs = typeof(Engine).Assembly;

		// A script's public fields; all the fields of an engine component.
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Only the public fields of game scripts are copied. Unlike Unity, a private
					// field marked SerializeField starts at its default in a clone, and a public
					// field of a type Unity does not serialize is still copied by value or
					// reference.
					if (t.Assembly != stubs && !f.IsPublic)
						continue;
					if (t == typeof(MonoBehaviour) || t == typeof(Transform) && !f.Name.StartsWith ("_local"))
						continue;
					f.SetValue (to, Remap (f.GetValue (from), map));
				}
			to.Cloned ();
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				return map.TryGetValue (o, out mapped) ? mapped : o;
			}
			Array a = value as Array;
			if (a != null && typeof(Object).IsAssignableFrom (a.GetType ().GetElementType ())) {
				Array copy = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue (Remap (a.GetValue (i), map), i);
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;

		// Scaled game time, in seconds.
		public static float time { get; internal set; }

		/// <summary>
		/// Unlike Unity, where deltaTime is the measured frame time, every frame here lasts exactly
		/// FixedStep times timeScale: 0.02 seconds at scale 1 and 0 when paused.
		/// </summary>
		public static float deltaTime { get { return Engine.FixedStep * timeScale; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool allowSceneActivation = true;

		// Loading is instant here: it waits at 0.9 until the scene may be activated.
		public float progress { get { return 0.9f; } }
	}

	public static class Application
	{
		public static void LoadLevel (string name)
		{
			Engine.LoadLevel (name);
		}

		public static AsyncOperation LoadLevelAsync (string name)
		{
			AsyncOperation op = new AsyncOperation { sceneName = name };
			Engine.LoadLevelAsync (op);
			return op;
		}

		public static string loadedLevelName { get { return Engine.sceneName; } }
	}

	// The player log: standard error.
	public static class Debug
	{
		public static System.IO.TextWriter log = Console.Error;

		public static void Log (object message)
		{
			log.WriteLine (message);
		}

		public static void LogError (object message)
		{
			log.WriteLine (message);
		}

		public static void LogException (Exception e)
		{
			errors++;
			log.WriteLine (e);
		}

		// Exceptions thrown by the scripts so far.
		public static int errors;
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();

		public static void InitState (int seed)
		{
			rng = new System.Random (seed);
		}

		public static float value { get { return (float)rng.NextDouble (); } }

		// max excluded.
		public static int Range (int min, int max)
		{
			return max <= min ? min : rng.Next (min, max);
		}
	}
}
