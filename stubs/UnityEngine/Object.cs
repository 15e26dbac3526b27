// Stand-in for the Unity engine: objects, components, messages and the frame loop, only as far as
// the game's scripts call them, plus what a host needs to drive them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		public string name;
		internal float destroyTime = float.PositiveInfinity;
		internal bool destroyed;
		internal readonly int id = ++count;
		static int count;

		internal virtual bool alive => !destroyed;

		// A destroyed object compares equal to null and is false as a bool, as in the engine.
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null)) return ReferenceEquals(b, null) || !b.alive;
			if (ReferenceEquals(b, null)) return !a.alive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object other) => other is Object o && this == o;
		public override int GetHashCode() => id;

		// The object leaves the scene at the end of the first frame at or after the delay.
		public static void Destroy(Object obj, float t = 0f) {
			obj.destroyTime = Math.Min(obj.destroyTime, Time.time + t);
		}

		public static Object Instantiate(Object original) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)");
			copy.components.Clear();
			foreach (var component in source.components) {
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour) behaviour.started = false;
				copy.components.Add(clone);
			}
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		// A new GameObject joins the running scene; Engine.Prefab takes it out again.
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Transform transform => GetComponent<Transform>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public GameObject gameObject => this;

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		// Calls the method of that name on every MonoBehaviour that has one; a method with no
		// parameter is called without the value.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) {
				received |= behaviour.Receive(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				throw new MissingMethodException(name, methodName);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool alive => gameObject != null;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Animation animation => gameObject.animation;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal bool Receive(string methodName, object value) {
			var key = (GetType(), methodName);
			if (!methods.TryGetValue(key, out var method)) {
				method = methods[key] = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (method == null) return false;
			method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	// For the host: the scene, the registered levels and the frame loop.
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		public static bool quit;
		internal static int? levelToLoad;

		// A prefab is kept out of the scene; only Instantiate brings a copy in.
		public static GameObject Prefab(GameObject gameObject) {
			scene.Remove(gameObject);
			return gameObject;
		}

		public static void LoadLevel(int level) {
			foreach (var gameObject in scene) gameObject.destroyed = true;
			scene.Clear();
			levelToLoad = null;
			levels[level]();
		}

		// One frame in the engine's order: physics, Start, Update, OnGUI, due destroys, level load.
		public static void Frame() {
			Physics.Simulate();
			foreach (var behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.Receive("Start", null);
			}
			Call("Update");
			GUI.Begin();
			Call("OnGUI");
			foreach (var gameObject in scene.Where(o => o.destroyTime <= Time.time).ToList()) {
				gameObject.destroyed = true;
				scene.Remove(gameObject);
			}
			if (levelToLoad is int level) LoadLevel(level);
			Input.Clear();
			Time.frameCount++;
		}

		static void Call(string methodName) {
			foreach (var behaviour in Behaviours().Where(b => b.started)) behaviour.Receive(methodName, null);
		}

		static List<MonoBehaviour> Behaviours() => scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
	}
}
