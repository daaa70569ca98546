// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject): activation, messages and the lifecycle the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the short type name, as in "Player (GameObject)", while Unity gives the full name,
		/// as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Destroys at the end of the frame, with OnDisable and OnDestroy.
		public static void Destroy(Object obj) { if (obj) Engine.QueueDestroy(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T) found.Add(go as T);
				foreach (Component c in go.Components) if (c is T) found.Add(c as T);
			}
			return found.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Creates the object with new, so no Awake or OnEnable runs, while Unity's CreateInstance
		/// calls both on the new ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		bool _activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			Components.Add(new Transform { _gameObject = this });
			Engine.Objects.Add(this);
		}

		public Transform transform { get { return (Transform)Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		[Obsolete] public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			Engine.Transition(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			var c = (Component)Activator.CreateInstance(type);
			c._gameObject = this;
			Components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public Component GetComponent(Type type) { return Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed); }
		public T GetComponent<T>() { return Components.OfType<T>().FirstOrDefault(c => !(c as Object)._destroyed); }
		public T[] GetComponents<T>() { return Components.OfType<T>().Where(c => !(c as Object)._destroyed).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive objects on the way up are searched too, while Unity's form without
			// includeInactive returns components only from active objects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Messages.Find(mb.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Messages.Invoke(mb, m, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool _awoken, _onEnabled, _started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!gameObject.activeInHierarchy) return;
				if (value) Engine.Wake(this);
				else Engine.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Engine.Coroutines.Add(co);
			co.Resume();
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stopped = true; }
		public void StopAllCoroutines() { foreach (Coroutine co in Engine.Coroutines) if (co.Owner == this) co.Stopped = true; }
		public static void print(object message) { Debug.Log(message); }
	}

	// Finds Unity messages by name on the most derived class that declares them, public or not.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static MethodInfo Find(Type type, string name)
		{
			MethodInfo found;
			if (Cache.TryGetValue((type, name), out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
			return Cache[(type, name)] = found;
		}

		// As in Unity, an exception in a script is logged and the engine goes on.
		public static void Invoke(object target, MethodInfo m, object value)
		{
			object result;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object arg = value;
				if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
					arg = Convert.ChangeType(value, ps[0].ParameterType);
				result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return;
			}
			var routine = result as IEnumerator;
			// Any message that returns an IEnumerator is run as a coroutine here, Awake and Update
			// included, while Unity runs Start and some other messages that way but not Awake or
			// Update.
			if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
		}

		public static bool Send(object target, string name, object value = null)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			Invoke(target, m, value);
			return true;
		}
	}
}
