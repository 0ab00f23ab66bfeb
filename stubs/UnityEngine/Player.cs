// Stand-in for Unity's player: what the player does around the game (builds scenes, steps frames, feeds input,
// shows the log). Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static Action<string> output = Console.WriteLine;          // where each log line goes
		public static List<string> log = new List<string>();              // every log line of the run
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>(); // scene builders by name
		public static List<string> screen = new List<string>();           // the last frame's GUI and 3D texts
		public static bool quit;                                          // Application.Quit was called

		internal static List<Component> all = new List<Component>();     // every component, in creation order
		internal static int frame;
		internal static double time;
		internal static string levelToLoad;
		internal static List<Invocation> invokes = new List<Invocation>();
		static bool building;
		static List<MonoBehaviour> starting = new List<MonoBehaviour>();
		static List<Coroutine> waiting = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static List<string> texts = new List<string>();
		static string click;
		static GameObject hovered;
		static RenderTexture frameImage;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string name;
			public double due;
			public float rate;   // 0: once
		}

		// a fresh run
		public static void Reset()
		{
			foreach (Component c in all)
			{
				c.destroyed = true;
				c.go.destroyed = true;
			}
			all.Clear();
			starting.Clear();
			waiting.Clear();
			invokes.Clear();
			doomed.Clear();
			log.Clear();
			screen = new List<string>();
			quit = false;
			click = null;
			levelToLoad = null;
			Input.Reset();
			frame = 0;
			time = 0;
			Time.timeScale = 1;
			Random.seed = 0;
		}

		// everything not kept goes, the builder runs, then Main and Awake of the new scene's components
		public static void Load(string scene)
		{
			Action build;
			if (!scenes.TryGetValue(scene, out build))
			{
				Debug.LogError("Level '" + scene + "' couldn't be loaded");
				return;
			}
			foreach (Component c in all.ToArray())
			{
				GameObject g = c.go;
				if (c is Transform && c.transform.parentTransform == null && !c.destroyed && !g.keep && !g.prefab) Kill(g);
			}
			all.RemoveAll(c => c.destroyed);
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			Log("scene " + scene);
			AwakenAll();
			DestroyDue();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !quit; i++) Frame();
		}

		// counted in frames of 0.02 s, so it passes while paused
		public static void Wait(float seconds)
		{
			Frames((int)Math.Round(seconds / 0.02));
		}

		public static void Mouse(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
		}

		public static void Button(int b, bool down)
		{
			Input.Set("mouse " + b, down);
		}

		public static void Key(string name, bool down)
		{
			Input.Set(name, down);
		}

		// the GUI button with that text is pressed in the next frame
		public static void Click(string text)
		{
			click = text;
		}

		// takes go and its children out of the scene: never started nor updated, kept across loads
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		public static GameObject Find(string name)
		{
			foreach (Component c in all)
			{
				if (c is Transform && !c.destroyed && !c.go.prefab && c.go.name == name) return c.go;
			}
			return null;
		}

		public static void Log(string line)
		{
			log.Add(line);
			if (output != null) output(line);
		}

		// not destroyed, not a prefab, its object and the parents above it active
		internal static bool IsLive(Component c)
		{
			return !ReferenceEquals(c, null) && !c.destroyed && !c.go.prefab && Active(c.go);
		}

		internal static bool Active(GameObject g)
		{
			for (Transform t = g.transform; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (!t.go.activeSelf) return false;
			}
			return true;
		}

		internal static IEnumerable<T> All<T>() where T : Component
		{
			for (int i = 0; i < all.Count; i++)
			{
				T c = all[i] as T;
				if (!ReferenceEquals(c, null) && IsLive(c)) yield return c;
			}
		}

		// one frame, one fixed step of 0.02 s
		static void Frame()
		{
			// Every frame lasts exactly 0.02 s times timeScale and runs one FixedUpdate. In Unity,
			// frame lengths vary and a frame may run several fixed steps or none.
			frame++;
			time += 0.02 * Time.timeScale;
			Input.NextFrame();
			// Start of the behaviours added since, once live and enabled
			for (int i = 0; i < starting.Count; i++)
			{
				MonoBehaviour b = starting[i];
				if (!b.destroyed && (!IsLive(b) || !b.enabled)) continue;
				starting.RemoveAt(i--);
				if (b.destroyed) continue;
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Physics.Step();
				ResumeWaiting(true);
			}
			MouseEvents();
			Each("Update");
			ResumeWaiting(false);
			RunInvokes();
			Each("LateUpdate");
			foreach (Camera camera in All<Camera>())   // the image effects of each camera
			{
				if (!camera.enabled) continue;
				if (frameImage == null) frameImage = new RenderTexture(Screen.width, Screen.height, 24);
				Each(camera.go, "OnPreCull");
				Each(camera.go, "OnRenderImage", frameImage, null);
			}
			texts = new List<string>();   // this frame's screen
			Each("OnGUI");
			foreach (TextMesh t in All<TextMesh>())
			{
				Renderer r = (Renderer)t.GetComponent(typeof(Renderer));
				if (r == null || r.enabled) Show(t.text);
			}
			foreach (GUIText t in All<GUIText>())
			{
				if (t.enabled) Show(t.text);
			}
			screen = texts;
			click = null;
			foreach (ParticleAnimator a in All<ParticleAnimator>())   // autodestruct once its emitter stops
			{
				ParticleEmitter e = (ParticleEmitter)a.GetComponent(typeof(ParticleEmitter));
				if (a.autodestruct && (e == null || !e.emit)) Later(a.gameObject, 0);
			}
			DestroyDue();
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				Load(level);
			}
		}

		// a message to every started, enabled, live behaviour
		static void Each(string message)
		{
			foreach (Component c in all.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && b.enabled && IsLive(b)) Call(b, message);
			}
		}

		static void Each(GameObject g, string message, params object[] args)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && b.enabled && IsLive(b)) Call(b, message, args);
			}
		}

		// the ray from Camera.main through the cursor: OnMouseEnter/OnMouseExit as the object under it changes,
		// OnMouseDown on a press
		static void MouseEvents()
		{
			GameObject over = null;
			Camera main = Camera.main;
			RaycastHit hit;
			if (main != null && Physics.Raycast(main.ScreenPointToRay(Input.mousePosition), out hit)) over = hit.collider.gameObject;
			if (!ReferenceEquals(over, hovered))
			{
				if (hovered) hovered.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
				hovered = over;
				if (over) over.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
			}
			if (over && Input.GetMouseButtonDown(0)) over.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		}

		// a text of this frame's screen
		internal static void Show(string text)
		{
			if (!string.IsNullOrEmpty(text)) texts.Add(text);
		}

		internal static bool Pressed(string text)
		{
			if (click != text) return false;
			click = null;
			return true;
		}

		// Main then Awake of a new behaviour whose object is live (not while a scene is built); Start comes later
		internal static void Awaken(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (building || b == null || b.awoken || !IsLive(b)) return;
			b.awoken = true;
			Call(b, "Main");
			Call(b, "Awake");
			starting.Add(b);
		}

		internal static void AwakenAll()
		{
			for (int i = 0; i < all.Count; i++) Awaken(all[i]);
		}

		internal static void Later(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		// the end of the frame's destruction (a load ends a frame too: what its Awakes destroy goes before Start)
		static void DestroyDue()
		{
			List<KeyValuePair<Object, double>> due = doomed.FindAll(d => d.Value <= time + 1e-6);
			doomed.RemoveAll(d => d.Value <= time + 1e-6);
			foreach (KeyValuePair<Object, double> d in due) Kill(d.Key);
			all.RemoveAll(c => c.destroyed);
		}

		// destroys now: a GameObject with its children, or a component
		static void Kill(Object obj)
		{
			if (!obj) return;
			GameObject g = obj as GameObject;
			if (ReferenceEquals(g, null))
			{
				Component c = (Component)obj;
				// A Transform is skipped silently here, where Unity keeps it but logs an error.
				if (c is Transform) return;
				Disable(c);
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
			foreach (Component c in g.components.ToArray()) Disable(c);
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			g.transform.Link(null);
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && IsLive(b)) b.enabled = false;
		}

		// runs a coroutine on until its next yield and files it by what it waits for
		internal static void Resume(Coroutine c)
		{
			if (!IsLive(c.owner)) return;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Fail(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				foreach (Coroutine waiter in c.waiters) Resume(waiter);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			WaitForSeconds seconds = c.wait as WaitForSeconds;
			if (seconds != null) c.until = time + seconds.seconds;
			Coroutine inner = c.wait as Coroutine;
			if (inner != null && !inner.done) inner.waiters.Add(c);
			else waiting.Add(c);
		}

		// after the physics step: those waiting for it; after Update: those waiting a frame or for their time
		static void ResumeWaiting(bool afterPhysics)
		{
			List<Coroutine> ready = new List<Coroutine>();
			waiting.RemoveAll(c =>
			{
				if (!IsLive(c.owner)) return true;
				bool due = afterPhysics ? c.wait is WaitForFixedUpdate
					: !(c.wait is WaitForFixedUpdate) && c.frame < frame && (!(c.wait is WaitForSeconds) || time >= c.until - 1e-6);
				if (due) ready.Add(c);
				return due;
			});
			foreach (Coroutine c in ready) Resume(c);
		}

		static void RunInvokes()
		{
			while (true)
			{
				Invocation next = null;
				foreach (Invocation call in invokes)
				{
					if (call.due <= time + 1e-6 && (next == null || call.due < next.due)) next = call;
				}
				if (next == null) return;
				if (next.rate > 0 && next.target) next.due += next.rate;
				else invokes.Remove(next);
				if (IsLive(next.target)) Call(next.target, next.name);
			}
		}

		class Handler
		{
			public MethodInfo method;
			public Type[] parameters;
		}

		static Dictionary<Type, Dictionary<string, Handler[]>> handlers = new Dictionary<Type, Dictionary<string, Handler[]>>();

		// calls the behaviour's method of that name (public or not, from its class down to MonoBehaviour) that
		// takes the arguments, else one that takes none; a method returning IEnumerator runs as a coroutine
		internal static bool Call(Component target, string name, params object[] args)
		{
			Handler h = Find(target.GetType(), name, args);
			if (h == null) return false;
			object result;
			try
			{
				result = h.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, h.parameters.Length == 0 ? null : args, null);
			}
			catch (Exception e)
			{
				Fail(e);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
			return true;
		}

		static Handler Find(Type type, string name, object[] args)
		{
			Dictionary<string, Handler[]> byName;
			if (!handlers.TryGetValue(type, out byName)) handlers[type] = byName = new Dictionary<string, Handler[]>();
			Handler[] found;
			if (!byName.TryGetValue(name, out found)) byName[name] = found = Methods(type, name);
			Handler none = null;
			foreach (Handler h in found)
			{
				if (h.parameters.Length == 0) none = none ?? h;
				else if (Fits(h.parameters, args)) return h;
			}
			return none;
		}

		static Handler[] Methods(Type type, string name)
		{
			List<Handler> found = new List<Handler>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters) continue;
					Handler h = new Handler();
					h.method = m;
					h.parameters = Array.ConvertAll(m.GetParameters(), p => p.ParameterType);
					if (!found.Exists(other => System.Linq.Enumerable.SequenceEqual(other.parameters, h.parameters))) found.Add(h);   // else overridden
				}
			}
			return found.ToArray();
		}

		static bool Fits(Type[] parameters, object[] args)
		{
			if (parameters.Length != args.Length) return false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == null ? parameters[i].IsValueType : !parameters[i].IsInstanceOfType(args[i])) return false;
			}
			return true;
		}

		// an exception in the game's code is logged and the frame goes on, as in Unity
		static void Fail(Exception e)
		{
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Log("error: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
	}
}
