// Stand-in for Unity (UnityEngine), not Unity itself: game objects, their components and messages,
// with the plain components that the game's scripts use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Unity copies the whole hierarchy; this copies only the object's own components, member
		/// by member, with no children, and ignores the rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			foreach (Component c in source.components.Skip(1)) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b) {
					b.started = false;
					b.routines = new List<IEnumerator>();
				}
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// Unity destroys the object and its children after the current frame's updates; this
		/// removes only this object, at once, and its children stay in the scene.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			GameObject.all.Remove(go);
			go.transform.parent = null;
		}

		// the components of T on active objects
		public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				received |= c.Call(methodName, value);
			}
			if (!received) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		// an engine message: only to the scripts that have it, and only while the object is active
		internal void Message(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) {
				if (activeInHierarchy) c.Call(methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

		internal bool Call(string methodName, object value) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return false;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// keeps the local position
		public Transform parent {
			get => parentTransform;
			// Unity keeps the world position when the parent is set this way.
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

		Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set {
				if (parent == null) {
					localPosition = value;
				} else {
					Vector3 s = parent.lossyScale, d = value - parent.position;
					localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
				}
			}
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<IEnumerator> routines = new List<IEnumerator>();

		// runs to its first yield now, then on after each Update
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) routines.Add(routine);
		}
	}

	public class WaitForEndOfFrame { }

	public class Camera : Component {
		/// <summary>
		/// Any active camera counts here, whereas Unity needs an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

		// 10 world units in the screen's height
		static float unit => Screen.height / 10f;

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return new Vector3(transform.position.x + (p.x - Screen.width / 2f) / unit, transform.position.y + (p.y - Screen.height / 2f) / unit, 0);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			return new Vector3(Screen.width / 2f + (p.x - transform.position.x) * unit, Screen.height / 2f + (p.y - transform.position.y) * unit, 0);
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Transform transform => collider?.transform;
	}

	public class Animator : Component {
		readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => values[name] = value;
		public void SetTrigger(string name) => values[name] = true;
		public bool GetBool(string name) => values.GetValueOrDefault(name);
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class SpriteRenderer : Component {
		public Color color = new Color(1, 1, 1, 1);
	}

	public enum TextureFormat { RGB24 }

	// no renderer: a texture of that size, without pixels
	public class Texture2D : Object {
		public readonly int width, height;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
}
