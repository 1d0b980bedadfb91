// Stand-in for Unity (UnityEngine), not Unity itself: the host's frame (Start, physics of circles,
// touches and mouse messages, Update, coroutines) and the 2D ray cast. Engine is the host's handle.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Physics2D {
		// the collider under the point, a UI (layer 5) one first; layer 2 ignores rays
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			return new RaycastHit2D {
				collider = Object.FindObjectsOfType<CircleCollider2D>()
					.Where(c => c.gameObject.layer != 2 && Distance(c, origin) < c.radius)
					.OrderBy(c => c.gameObject.layer == 5 ? 0 : 1).ThenBy(c => Distance(c, origin)).FirstOrDefault()
			};
		}

		internal static float Distance(CircleCollider2D c, Vector2 p) => new Vector2(c.transform.position.x - p.x, c.transform.position.y - p.y).magnitude;
	}

	public static class Engine {
		public const float FrameTime = 1 / 60f;
		static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
		static Collider2D pressed;

		// an empty scene at time 0, with the player's preferences kept in that file
		public static void Load(string prefsFile) {
			GameObject.all.Clear();
			contacts.Clear();
			pressed = null;
			Time.time = 0;
			PlayerPrefs.Load(prefsFile);
		}

		public static void Frame(Touch? touch, bool escape) {
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			Input.touch = touch;
			Input.escape = escape;
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start", null);
			}
			Contacts();
			if (touch != null) Mouse(touch.Value);
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started)) {
				if (b.gameObject.activeInHierarchy) b.Call("Update", null);
			}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
				foreach (var routine in b.routines.ToArray()) {
					if (!routine.MoveNext()) b.routines.Remove(routine);
				}
			}
		}

		static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

		// overlapping circles of different objects, the UI layer left out, get one message on entering
		static void Contacts() {
			CircleCollider2D[] colliders = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.gameObject.layer != 5).ToArray();
			var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					CircleCollider2D a = colliders[i], b = colliders[j];
					if (Root(a.transform) != Root(b.transform) && Physics2D.Distance(a, b.transform.position) < a.radius + b.radius) {
						now.Add((a, b));
					}
				}
			}
			foreach (var (a, b) in now.Except(contacts)) {
				if (a.isTrigger || b.isTrigger) {
					a.gameObject.Message("OnTriggerEnter2D", b);
					b.gameObject.Message("OnTriggerEnter2D", a);
				} else {
					a.gameObject.Message("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
					b.gameObject.Message("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
				}
			}
			contacts = now;
		}

		// the first touch works as the mouse on the collider under it
		static void Mouse(Touch touch) {
			Collider2D under = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero).collider;
			if (touch.phase == TouchPhase.Began) {
				pressed = under;
				pressed?.gameObject.Message("OnMouseDown");
			} else if (touch.phase == TouchPhase.Ended && pressed != null) {
				pressed.gameObject.Message("OnMouseUp");
				if (under == pressed) pressed.gameObject.Message("OnMouseUpAsButton");
				pressed = null;
			}
		}
	}
}
