// Stand-in for the Unity 4 player loop: the scene, the frames and the host's side of them.
// Not the engine: the host (example/) builds the scene in code, fills the input and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string level;
		internal static int frame, changes;

		// The host's side: scene builders for Application.LoadLevel, the input of the next frame,
		// what the last frame drew, and whether the game has quit.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<string> held = new HashSet<string>();
		public static readonly HashSet<string> released = new HashSet<string>();
		public static readonly List<string> drawn = new List<string>();
		public static bool quit;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeAt;
			public int frame;
		}

		// A template that takes no part in the frames, as a prefab.
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		public static void Reset()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			Physics.contacts.Clear();
			touches.Clear();
			held.Clear();
			released.Clear();
			drawn.Clear();
			Time.time = 0;
			changes++;
			level = null;
			quit = false;
		}

		// Save and Load recurse 10,000 deep, so the frames run on a thread with a large stack.
		static Thread worker;
		static readonly SemaphoreSlim go = new SemaphoreSlim(0), done = new SemaphoreSlim(0);
		static Exception error;

		public static void Frame()
		{
			if (worker == null)
			{
				worker = new Thread(() =>
				{
					while (go.Wait(-1))
					{
						try { Step(); } catch (Exception e) { error = e; }
						done.Release();
					}
				}, 1 << 28) { IsBackground = true };
				worker.Start();
			}
			go.Release();
			done.Wait();
			Exception failed = error;
			error = null;
			if (failed != null) throw failed;
		}

		static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours(false))
			{
				b.started = true;
				Call(b, "Start");
			}
			Physics.Step();
			foreach (MonoBehaviour b in Behaviours(true)) Call(b, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.dead) routines.Remove(r);
				else if (r.frame < frame && Time.time >= r.wakeAt) Resume(r);
			}
			drawn.Clear();
			GUI.taken.Clear();
			// Once a frame here; Unity calls OnGUI once for each GUI event, several times a frame.
			foreach (MonoBehaviour b in Behaviours(true)) Call(b, "OnGUI");
			foreach (Object o in doomed.ToArray()) Remove(o);
			doomed.Clear();
			if (level != null)
			{
				foreach (GameObject o in objects.ToArray()) if (!Root(o).kept) Remove(o);
				Action build = scenes[level];
				level = null;
				build();
			}
		}

		static List<MonoBehaviour> Behaviours(bool started)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour b && b.started == started) list.Add(b);
			return list;
		}

		static GameObject Root(GameObject o)
		{
			while (o.transform.parent != null) o = o.transform.parent.gameObject;
			return o;
		}

		// Calls a script's message; an exception is printed and the frame goes on, as in the engine.
		internal static void Call(Component c, string message, params object[] args)
		{
			if (c.dead) return;
			Type type = c.GetType();
			string key = type.FullName + "." + message;
			if (!methods.TryGetValue(key, out MethodInfo method))
				methods[key] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try { method.Invoke(c, method.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				string[] at = (inner.StackTrace ?? "").Split('\n');
				Console.Error.WriteLine(inner.GetType().Name + ": " + inner.Message + " " + at[0].Trim());
			}
		}

		internal static void Wake(GameObject o)
		{
			foreach (Component c in o.components.ToArray()) Call(c, "Awake");
			foreach (Transform child in o.transform.children.ToArray()) Wake(child.gameObject);
		}

		// Copies an object with its children and its components' field values.
		internal static GameObject Copy(GameObject source, Transform parent)
		{
			// Every instance field is copied, private ones too, and references into the source
			// stay; Unity's Instantiate copies serialized fields and remaps them to the copy.
			GameObject copy = new GameObject(source.name, true);
			copy.layer = source.layer;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType());
				for (Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						f.SetValue(clone, value is Array a ? a.Clone() : value);
					}
				copy.Attach(clone);
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}

		internal static void Remove(Object obj)
		{
			if (obj.dead) return;
			changes++;
			GameObject o = obj as GameObject;
			if (o == null)
			{
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in o.transform.children.ToArray()) Remove(child.gameObject);
			o.transform.parent = null;
			o.destroyed = true;
			objects.Remove(o);
		}

		// A coroutine runs at once to its first yield, then waits a frame, or its time on WaitForSeconds.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			// Any other yield, a nested coroutine too, waits one frame; Unity waits for a nested
			// coroutine to finish.
			r.wakeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}
	}
}
