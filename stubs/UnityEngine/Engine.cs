// Stand-in for the Unity engine (UnityEngine): the engine's loop, scenes, input and Application.
// Engine is the host's side: it registers and loads scenes, runs frames and queues keys, clicks and typing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D body, Collider2D other)> touching = new HashSet<(Collider2D, Collider2D)>();
		static string pendingScene;
		static double clock;
		static long frameCount;

		public static string sceneName { get; private set; }
		public static bool quit { get; internal set; }
		public static IReadOnlyList<GUI.Control> drawn { get { return GUI.drawn; } }

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public long frame;
			public double until;
			public WWW www;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// A GameObject kept out of the scene, to be copied with Instantiate.
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		public static void Press(KeyCode key) { Input.queued.Add(key); }
		public static void Click(string text) { GUI.click = text; }
		public static void Type(string text) { GUI.typed = text; }

		// Destroys every object of the scene and builds the scene registered under that name.
		public static void LoadScene(string name)
		{
			objects.Clear();
			routines.Clear();
			touching.Clear();
			GUI.drawn.Clear();
			pendingScene = null;
			sceneName = name;
			scenes[name]();
		}

		internal static void RequestScene(string name) { pendingScene = name; }

		public static void Frame()
		{
			frameCount++;
			clock += Time.deltaTime;
			Input.down = Input.queued;
			Input.queued = new HashSet<KeyCode>();

			for (bool again = true; again; )
			{
				again = false;
				// Here Awake and Start both wait for the next Frame. Unity calls Awake as soon as
				// an object is made or a component is added.
				foreach (MonoBehaviour mb in Scripts(false))
					if (!mb.awoken) { mb.awoken = again = true; Send(mb, "Awake"); }
				foreach (MonoBehaviour mb in Scripts(false))
					if (!mb.started) { mb.started = again = true; Send(mb, "Start"); }
			}

			Physics();

			foreach (MonoBehaviour mb in Scripts(true)) Send(mb, "Update");
			foreach (Routine r in routines.ToArray())
				if (r.owner.gameObject.destroyed) routines.Remove(r);
				else if (r.www != null ? r.www.isDone : r.until > 0 ? clock >= r.until - 1e-6 : r.frame < frameCount) Step(r);

			// As in Unity, a click or typing is an event pass of OnGUI of its own, before the pass that draws.
			if (GUI.click != null || GUI.typed != null)
				foreach (MonoBehaviour mb in Scripts(true)) Send(mb, "OnGUI");
			GUI.click = GUI.typed = null;
			GUI.drawn.Clear();
			foreach (MonoBehaviour mb in Scripts(true)) Send(mb, "OnGUI");

			objects.RemoveAll(o => o.destroyed);
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static List<MonoBehaviour> Scripts(bool running)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && (!running || (mb.started && mb.enabled && !go.destroyed))) list.Add(mb);
				}
			return list;
		}

		// Bodies move by their velocity; overlapping boxes send the trigger messages to the body's scripts.
		static void Physics()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in objects.ToArray())
			{
				Rigidbody2D body = go.rigidbody2D;
				if (body != null && body.enabled)
					go.transform.position = new Vector3(go.transform.position.x + body.velocity.x * Time.deltaTime, go.transform.position.y + body.velocity.y * Time.deltaTime, go.transform.position.z);
				Collider2D col = go.collider2D;
				if (col != null && col.enabled) colliders.Add(col);
			}
			List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
			foreach (Collider2D body in colliders)
			{
				if (body.rigidbody2D == null || !body.rigidbody2D.enabled) continue;
				foreach (Collider2D other in colliders)
					if (other != body && Overlap(body, other)) now.Add((body, other));
			}
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = new HashSet<(Collider2D, Collider2D)>(now);
			foreach ((Collider2D body, Collider2D other) in now)
				Message(body.gameObject, before.Contains((body, other)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", other);
			foreach ((Collider2D body, Collider2D other) in before)
				if (!touching.Contains((body, other)) && !body.gameObject.destroyed) Message(body.gameObject, "OnTriggerExit2D", other);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			// The boxes ignore transform scale and rotation, which Unity applies to a collider.
			return Math.Abs(pa.x - pb.x) < (a.box.x + b.box.x) / 2 && Math.Abs(pa.y - pb.y) < (a.box.y + b.box.y) / 2;
		}

		static void Message(GameObject go, string method, Collider2D other)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) Send((MonoBehaviour)c, method, other);
		}

		// Calls the script's method of that name, if it has one; an error is logged and the game goes on, as in Unity.
		static void Send(MonoBehaviour mb, string method, params object[] args)
		{
			MethodInfo m;
			if (!methods.TryGetValue((mb.GetType(), method), out m))
				methods[(mb.GetType(), method)] = m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.steps.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); more = false; }
			if (!more) { routines.Remove(r); return; }
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.www = r.steps.Current as WWW;
			r.until = wait != null ? clock + wait.seconds : 0;
			r.frame = frameCount;
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestScene(name); }

		// Saves the PlayerPrefs, as Unity does when a game ends, and tells the host to stop.
		public static void Quit() { PlayerPrefs.Save(); Engine.quit = true; }
	}

	/// <summary>
	/// Only these keys exist here. Unity's KeyCode has many more, with other numeric values.
	/// </summary>
	public enum KeyCode { W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// There are never any touches here. Unity reports the screen's current touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
		/// <summary>
		/// Any index gives a default Touch here, whereas Unity throws for an index past touchCount.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch(); }
	}
}
