// A plain stand-in for the Unity engine: objects, components and the scene's transforms, with only
// the members the scripts in src/ call. No rendering and no physics beyond moving a Rigidbody.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }

		internal Object Copy () {
			return (Object)MemberwiseClone ();
		}

		/// <summary>
		/// Clones a GameObject into the loaded scene, its components copied and bound to the clone.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = (GameObject)(Object)original;
			GameObject clone = new GameObject (source.name + "(Clone)");
			clone.SetActive (source.activeSelf);
			clone.transform.localScale = source.transform.localScale;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component component in source.components) {
				Component copy = (Component)component.Copy ();
				copy.gameObject = clone;
				if (copy is MonoBehaviour behaviour) {
					behaviour.started = false;
				}
				clone.components.Add (copy);
			}
			Host.Wake (clone);
			return clone as T;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// A new object belongs to the scene that is loaded or being built.
		/// </summary>
		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Calls the named method, private or public, on every behaviour of this object.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) {
				Host.Call (behaviour, methodName, value);
			}
		}
	}

	/// <summary>
	/// Angles are kept as Euler angles and read back in 0..360, as the engine reports them. A child's
	/// position and angles are its parent's plus its own.
	/// </summary>
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		private Vector3 angles;

		public Vector3 localEulerAngles {
			get { return angles; }
			set { angles = Wrap (value); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles {
			get { return parent == null ? angles : Wrap (parent.eulerAngles + angles); }
			set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
		}

		public Quaternion rotation {
			get { return new Quaternion { euler = eulerAngles }; }
			set { eulerAngles = value.euler; }
		}

		private static Vector3 Wrap (Vector3 angles) {
			return new Vector3 (Wrap (angles.x), Wrap (angles.y), Wrap (angles.z));
		}

		private static float Wrap (float angle) {
			angle %= 360;
			return angle < 0 ? (angle + 360) % 360 : angle;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collider : Component {
	}

	public class Collision {
	}

	public class Animator : Behaviour {
		/// <summary>The state last asked for by Play; there is no animation to run it.</summary>
		public string state { get; private set; }

		public void Play (string stateName) {
			state = stateName;
		}
	}

	public class Material : Object {
		private Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public Color color {
			get { return GetColor ("_Color"); }
			set { SetColor ("_Color", value); }
		}

		public Color GetColor (string propertyName) {
			return colors.TryGetValue (propertyName, out Color value) ? value : new Color (1, 1, 1);
		}

		public void SetColor (string propertyName, Color value) {
			colors [propertyName] = value;
		}
	}
}
