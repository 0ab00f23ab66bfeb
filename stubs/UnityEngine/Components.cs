// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (with coroutines and Invoke), not
// Unity: objects hold components in the order they were added; messages are found by name (see Player).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool prefab;   // kept out of the scene (Player.Prefab)
		internal bool keep;     // DontDestroyOnLoad
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
		}

		public Transform transform { get; private set; }

		public Rigidbody rigidbody
		{
			get { return (Rigidbody)GetComponent(typeof(Rigidbody)); }
		}

		// an inactive object (or one under an inactive parent) gets no messages and no updates
		public bool active
		{
			get { return activeSelf; }
			// Setting it false sends no OnDisable here, unlike Unity, which sends OnDisable to the
			// object's enabled behaviours.
			set
			{
				activeSelf = value;
				if (value) Player.AwakenAll();
			}
		}

		// the components its [RequireComponent]s name come first; Main and Awake run at once (not while a scene is built)
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null) AddComponent(required.type);
			}
			Component c = Add(componentType);
			Player.Awaken(c);
			return c;
		}

		internal Component Add(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.go = this;
			Serialized.Fill(c, 0);
			components.Add(c);
			Player.all.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// to this object and every child below it
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			if (!Broadcast(methodName) && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName)
		{
			bool heard = Send(methodName, null);
			foreach (Transform child in transform.children.ToArray()) heard |= child.gameObject.Broadcast(methodName);
			return heard;
		}

		bool Send(string methodName, object value)
		{
			if (!Player.Active(this)) return false;
			object[] args = value == null ? new object[0] : new object[] { value };
			bool heard = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) heard |= Player.Call(c, methodName, args);
			}
			return heard;
		}

		// the components of the type on this object and its active children (or all of them)
		internal void Collect(Type type, List<Component> found, bool includeInactive = false)
		{
			if (!activeSelf && !includeInactive) return;
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c)) found.Add(c);
			}
			foreach (Transform child in transform.children) child.gameObject.Collect(type, found, includeInactive);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public Rigidbody rigidbody
		{
			get { return (Rigidbody)GetComponent(typeof(Rigidbody)); }
		}

		public Renderer renderer
		{
			get { return (Renderer)GetComponent(typeof(Renderer)); }
		}

		public Camera camera
		{
			get { return (Camera)GetComponent(typeof(Camera)); }
		}

		public AudioSource audio
		{
			get { return (AudioSource)GetComponent(typeof(AudioSource)); }
		}

		public GUIText guiText
		{
			get { return (GUIText)GetComponent(typeof(GUIText)); }
		}

		public ParticleEmitter particleEmitter
		{
			get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); }
		}

		public Animation animation
		{
			get { return (Animation)GetComponent(typeof(Animation)); }
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		// by class name
		public Component GetComponent(string type)
		{
			foreach (Component c in go.components)
			{
				if (c.GetType().Name == type) return c;
			}
			return null;
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = GetComponentsInChildren(type);
			return found.Length > 0 ? found[0] : null;
		}

		// an array of that type (callers cast it with `as T[]`)
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			go.Collect(type, found, includeInactive);
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Component[])typed;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return (T[])GetComponentsInChildren(typeof(T));
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			go.SendMessage(methodName, null, options);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool isEnabled = true;

		// a disabled behaviour gets no Update, FixedUpdate, LateUpdate nor OnGUI
		public bool enabled
		{
			get { return isEnabled; }
			// Turning it on sends no OnEnable here, unlike Unity, which calls OnEnable on an
			// active behaviour.
			set
			{
				if (isEnabled && !value && this is MonoBehaviour && Player.IsLive(this)) Player.Call(this, "OnDisable");
				isEnabled = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// runs the routine to its first yield now; the rest as Player's frames resume it
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// No check for an inactive object here; Unity refuses to start a coroutine there and
			// logs an error.
			Coroutine c = new Coroutine();
			c.owner = this;
			c.routine = routine;
			Player.Resume(c);
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0);
		}

		// on scaled time
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Player.Invocation call = new Player.Invocation();
			call.target = this;
			call.name = methodName;
			call.due = Player.time + time;
			call.rate = repeatRate;
			Player.invokes.Add(call);
		}

		public void CancelInvoke(string methodName)
		{
			Player.invokes.RemoveAll(call => ReferenceEquals(call.target, this) && call.name == methodName);
		}
	}

	public class YieldInstruction {}

	// scaled time: never ends while the time scale is 0
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// resumes after the next physics step
	public sealed class WaitForFixedUpdate : YieldInstruction {}

	// a running coroutine; yielding it waits until it ends
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;     // what it yielded last
		internal int frame;       // the frame it yielded in
		internal double until;    // for WaitForSeconds
		internal bool done;
		internal List<Coroutine> waiters = new List<Coroutine>();
	}
}
