// Stand-in for the Unity engine (UnityEngine): objects, components and the few component kinds the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A new GameObject in the scene with copies of all the original's components, at that position.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here; any other original fails the cast. Unity also
			// clones a component together with its object.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in source.components)
				if (!(c is Transform)) copy.Bind(c.CopyFor());
			return copy;
		}

		// Takes the object out of the scene at the end of the frame.
		public static void Destroy(Object obj) { ((GameObject)obj).destroyed = true; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			Bind(transform);
			if (inScene) Engine.objects.Add(this);
		}

		internal void Bind(Component c) { c.gameObject = this; components.Add(c); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Bind(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public Rigidbody2D rigidbody2D { get { return (Rigidbody2D)GetComponent(typeof(Rigidbody2D)); } }
		public Collider2D collider2D { get { return (Collider2D)GetComponent(typeof(Collider2D)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		/// <summary>
		/// Any tag string is accepted here, and an unknown one gives null. Unity throws for a tag
		/// not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.Find(o => o.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public AudioSource audio { get { return gameObject.audio; } }

		// A copy with the same field values, not yet awake, for Instantiate to bind to the new object.
		internal virtual Component CopyFor() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component CopyFor()
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyFor();
			copy.awoken = copy.started = false;
			return copy;
		}

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public void Translate(float x, float y, float z) { position = new Vector3(position.x + x, position.y + y, position.z + z); }
	}

	public class Rigidbody2D : Behaviour
	{
		public Vector2 velocity;
		public float mass = 1;

		// One 0.02 s physics step of that force.
		public void AddForce(Vector2 force) { velocity = new Vector2(velocity.x + force.x / mass * Time.frame, velocity.y + force.y / mass * Time.frame); }
	}

	public class Collider2D : Behaviour
	{
		internal virtual Vector2 box { get { return Vector2.zero; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 box { get { return size; } }
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// This only prints the state's name; no animation runs.
		/// </summary>
		public void Play(string state) { Console.WriteLine(gameObject.name + ": animation " + state); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;

		/// <summary>
		/// Nothing plays. Each call only prints the object's name, the clip's name and the action.
		/// </summary>
		public void Play() { Say("play"); }
		public void Stop() { Say("stop"); }
		public void Pause() { Say("pause"); }
		void Say(string what) { Console.WriteLine(gameObject.name + ": audio " + (clip != null ? clip.name + " " : "") + what); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
