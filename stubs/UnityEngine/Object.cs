// Stand-in for the Unity engine: objects, components and game objects, only as far as the game's
// scripts use them. Not Unity itself; the frames, messages and scenes run in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; } = "";

		// As in Unity, a destroyed object reads as null and as false.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object o) => Engine.destroyLater(o);
		public static void DestroyImmediate(Object o) => Engine.destroy(o);
		/// <summary>
		/// Only a GameObject can be cloned in this stub, because the cast throws for a component,
		/// unlike Unity, which clones the component's GameObject and returns the copy of the
		/// component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.instantiate((GameObject)original, position, rotation);
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag => go.tag;
		public override string name { get => go.name; set => go.name = value; }
		public Renderer renderer => go.renderer;
		public Light light => go.GetComponent<Light>();
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public bool CompareTag(string t) => go.tag == t;
		public void SendMessage(string methodName, object value) => Engine.sendMessage(go, methodName, value);
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
		public static void print(object message) => Console.WriteLine(message);
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.join(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public Renderer renderer => GetComponent<Renderer>();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) => AddComponent(Engine.findType(className));
		Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			// A particle system brings its renderer with it.
			if (c is ParticleSystem && !renderer) AddComponent<Renderer>();
			Engine.added(c);
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		/// <summary>
		/// A tag with no match gives null here, including a tag that was never defined, for which
		/// Unity throws a UnityException.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public void LookAt(Vector3 target) {
			if ((target - position).sqrMagnitude > 0) rotation = Quaternion.LookRotation(target - position);
		}
		// About the object's own axes, as Unity's default Space.Self.
		public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
	}
}
