// Stand-in for Unity's object model (UnityEngine): objects, components, transforms and the
// behaviours whose Awake, Start, Update, LateUpdate, OnGUI and coroutines the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Clones a GameObject with its children and components into the open scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject original works in this stub, unlike Unity, which also accepts a
			// component, clones its object and returns the copied component.
			var source = (GameObject)original;
			GameObject clone = source.Clone();
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.Awaken();
			return clone;
		}

		public static void Destroy(Object obj) {
			var go = obj as GameObject;
			var component = obj as Component;
			if (go != null) {
				go.transform.parent = null;
				// The object and its children leave the scene at once here, unlike Unity, which
				// completes a Destroy only after the current frame's update.
				go.Remove();
			} else if (component != null) {
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			} else {
				obj.destroyed = true;
			}
		}

		// Its root object outlives Application.LoadLevel.
		public static void DontDestroyOnLoad(Object target) {
			var component = target as Component;
			Transform root = component != null ? component.transform : ((GameObject)target).transform;
			while (root.parent != null) {
				root = root.parent;
			}
			root.gameObject.kept = true;
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;
		readonly bool inScene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		// A prefab (inScene false) lives outside the scene: nothing finds, updates or wakes it.
		internal GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			Attach(new Transform());
			if (inScene) {
				Host.objects.Add(this);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T();
			Attach(component);
			if (inScene) {
				Host.Awaken(component);
			}
			return component;
		}

		void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}

		public Component GetComponent(string type) {
			return components.Find(component => component.GetType().Name == type);
		}

		/// <summary>
		/// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
		/// object's enabled behaviours.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public static GameObject Find(string name) {
			return Host.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		// Calls the method of that name, public or private, on each component that has it.
		public void SendMessage(string methodName, object value) {
			foreach (Component component in components.ToArray()) {
				MethodInfo method = Host.Method(component.GetType(), methodName);
				// A name that no component has is skipped silently here, while Unity by default
				// logs an error for a message without a receiver.
				if (method != null) {
					Host.Invoke(component, method, value);
				}
			}
		}

		internal GameObject Clone() {
			var copy = new GameObject(name, true);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components) {
				if (!(component is Transform)) {
					copy.Attach(component.Copy());
				}
			}
			foreach (Transform child in transform.children) {
				GameObject childCopy = child.gameObject.Clone();
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		// Awake for every component of a new clone, once the whole clone is made.
		internal void Awaken() {
			foreach (Component component in components.ToArray()) {
				Host.Awaken(component);
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Awaken();
			}
		}

		// Takes the object and its children out of the scene.
		internal void Remove() {
			destroyed = true;
			Host.objects.Remove(this);
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// Field values copied, for Instantiate.
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal int guiDepth;
		List<KeyValuePair<IEnumerator, int>> coroutines = new List<KeyValuePair<IEnumerator, int>>();

		// Runs the public or private IEnumerator method of that name up to its first yield; the
		// host resumes it each later frame.
		public void StartCoroutine(string methodName) {
			var routine = (IEnumerator)Host.Invoke(this, Host.Method(GetType(), methodName));
			if (routine != null && routine.MoveNext()) {
				coroutines.Add(new KeyValuePair<IEnumerator, int>(routine, Host.frame));
			}
		}

		internal void ResumeCoroutines() {
			foreach (var routine in coroutines.ToArray()) {
				// Every coroutine steps once per later frame whatever it yielded, unlike Unity,
				// which honours waits such as WaitForSeconds.
				if (routine.Value < Host.frame && !routine.Key.MoveNext()) {
					coroutines.Remove(routine);
				}
			}
		}

		internal override Component Copy() {
			var copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			copy.coroutines = new List<KeyValuePair<IEnumerator, int>>();
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		// Setting it keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		/// <summary>
		/// The translation is always added in world space and relativeTo is ignored, unlike Unity,
		/// which moves along local axes for Space.Self.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo) { position += translation; }

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			if (parentTransform != null) {
				p = parentTransform.InverseTransformPoint(p);
			}
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
	}
}
