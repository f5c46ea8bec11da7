// Stand-in for Unity 4's UnityEngine: objects, components and transforms.
// Not the engine: a plain replacement with the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool dead { get { return destroyed; } }

		// As in Unity, a destroyed object equals null and tests false.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.dead, bNull = (object)b == null || b.dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return o is Object other ? this == other : o == null && dead; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Copy(original is Component c ? c.gameObject : (GameObject)original, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.eulerAngles;
			Engine.Wake(copy);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

		public static void DestroyImmediate(Object obj) { Engine.Remove(obj); }

		public static void DontDestroyOnLoad(Object obj) { (obj is Component c ? c.gameObject : (GameObject)obj).kept = true; }
	}

	public sealed class GameObject : Object
	{
		public int layer;
		internal bool inScene, kept;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			transform = new Transform();
			Attach(transform);
			if (scene) Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Engine.changes++;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (inScene) Engine.Call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			// A destroyed object throws NullReferenceException here, unlike Unity, which throws
			// MissingReferenceException when a destroyed object is used.
			if (dead) throw new NullReferenceException("The object " + name + " has been destroyed");
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public static GameObject Find(string name)
		{
			// The name is matched whole, with no lookup of a path split by '/' and no check that
			// the object is active, unlike Unity, whose Find can follow such a path and returns
			// only active objects.
			foreach (GameObject o in Engine.objects) if (o.name == name && !o.dead) return o;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool dead { get { return destroyed || gameObject.destroyed; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	// Children follow their parent's position; rotations turn only the object's own axes.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 eulerAngles { get; set; }
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 forward { get { return Turn(new Vector3(0, 0, 1)); } }
		public Vector3 right { get { return Turn(new Vector3(1, 0, 0)); } }
		public Vector3 up { get { return Turn(new Vector3(0, 1, 0)); } }

		// Unity turns about z, then x, then y.
		Vector3 Turn(Vector3 v)
		{
			float r = Mathf.Deg2Rad;
			float cz = (float)Math.Cos(eulerAngles.z * r), sz = (float)Math.Sin(eulerAngles.z * r);
			v = new Vector3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
			float cx = (float)Math.Cos(eulerAngles.x * r), sx = (float)Math.Sin(eulerAngles.x * r);
			v = new Vector3(v.x, v.y * cx - v.z * sx, v.y * sx + v.z * cx);
			float cy = (float)Math.Cos(eulerAngles.y * r), sy = (float)Math.Sin(eulerAngles.y * r);
			return new Vector3(v.x * cy + v.z * sy, v.y, v.z * cy - v.x * sy);
		}
	}
}
