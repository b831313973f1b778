// Stand-in for the Unity engine (UnityEngine): a plain replacement, not the engine, with only the
// members that the game, its start program and its tests call. This file holds the scene's objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Removes a GameObject from the scene once t seconds of frames have run.
		/// </summary>
		public static void Destroy(Object obj, float t){
			PlayerLoop.destroyLater((GameObject)obj, t);
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.live.SelectMany(go => go.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			live.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	/// <summary>
	/// A child's world position is its parent's world position plus its local one, and a new
	/// parent keeps the world position. Scale is not inherited.
	/// </summary>
	public class Transform : Component
	{
		Transform _parent;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1,1,1);

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 world = position;
				_parent = value;
				position = world;
			}
		}
	}

	/// <summary>
	/// The player loop calls Start once before a behaviour's first frame, then Update and OnGUI
	/// each frame, whatever their access.
	/// </summary>
	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1,1,1,1);
		public string sortingLayerName { get; set; }
	}

	/// <summary>
	/// Camera.main is the first camera in the scene.
	/// </summary>
	public class Camera : Component
	{
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public Color backgroundColor { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	public class Texture2D : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}
}
