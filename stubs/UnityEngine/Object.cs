// A stand-in for the Unity engine, which is not rebuilt: objects, components and the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		private string m_name;

		public virtual string name {
			get { return m_name; }
			set { m_name = value; }
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			if(aNull || bNull) {
				return aNull && bNull;
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			// This stub copies only a GameObject and throws on a component, while Unity's
			// Instantiate also accepts a component and clones its whole object.
			GameObject copy = ((GameObject)original).Copy(null, map);
			copy.name = original.name + "(Clone)";
			foreach(Object part in map.Values) {
				var behaviour = part as MonoBehaviour;
				if(behaviour == null) {
					continue;
				}
				// References to parts of the original point at the copy's parts.
				for(Type type = behaviour.GetType(); type != typeof(Component); type = type.BaseType) {
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						var value = field.GetValue(behaviour) as Object;
						Object mapped;
						if(value != null && map.TryGetValue(value, out mapped)) {
							field.SetValue(behaviour, mapped);
						}
					}
				}
			}
			foreach(Object part in map.Values) {
				var behaviour = part as MonoBehaviour;
				if(behaviour != null && behaviour.gameObject.activeInHierarchy) {
					behaviour.Send("Awake");
				}
			}
			return copy;
		}

		public static void Destroy(Object obj) {
			Engine.s_destroyed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			var gameObject = target as GameObject;
			if(gameObject == null) {
				gameObject = ((Component)target).gameObject;
			}
			gameObject.m_kept = true;
		}

		internal virtual void DestroyNow() {
			m_destroyed = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_kept;
		public int layer;
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.m_gameObject = this;
			m_components.Add(transform);
			Engine.s_objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return m_active && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider {
			get { return GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public void SetActive(bool value) {
			// No OnEnable or OnDisable is sent here, unlike Unity.
			m_active = value;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component component in m_components) {
				var found = component as T;
				if(found != null) {
					return found;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T();
			component.m_gameObject = this;
			m_components.Add(component);
			var behaviour = component as MonoBehaviour;
			if(behaviour != null && activeInHierarchy) {
				// Only Awake is sent, while Unity also sends OnEnable to an enabled behaviour.
				behaviour.Send("Awake");
			}
			return component;
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(name);
			copy.layer = layer;
			copy.m_active = m_active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach(Component component in m_components) {
				if(component != transform) {
					Component part = component.Clone(copy);
					copy.m_components.Add(part);
					map[component] = part;
				}
			}
			foreach(Transform child in transform) {
				child.gameObject.Copy(copy.transform, map);
			}
			return copy;
		}

		/// <summary>
		/// No OnDestroy message is sent, unlike Unity.
		/// </summary>
		internal override void DestroyNow() {
			if(m_destroyed) {
				return;
			}
			base.DestroyNow();
			Engine.s_objects.Remove(this);
			foreach(Transform child in transform.m_children.ToArray()) {
				child.gameObject.DestroyNow();
			}
			foreach(Component component in m_components) {
				component.m_destroyed = true;
			}
			if(transform.m_parent != null) {
				transform.m_parent.m_children.Remove(transform);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject {
			get { return m_gameObject; }
		}

		public Transform transform {
			get { return m_gameObject.transform; }
		}

		public override string name {
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider {
			get { return GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>() where T : Component {
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component {
			var found = new List<T>();
			foreach(Component component in m_gameObject.m_components) {
				if(component is T) {
					found.Add((T)component);
				}
			}
			return found.ToArray();
		}

		internal Component Clone(GameObject owner) {
			// MemberwiseClone copies every field, private ones too, whereas Unity's cloning copies
			// only serialized fields.
			var copy = (Component)MemberwiseClone();
			copy.m_gameObject = owner;
			copy.Copied();
			return copy;
		}

		// Gives a copy its own state where a member copy would share it.
		internal virtual void Copied() {
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		// Calls a message method found by name, private ones too; an exception is logged, as Unity does.
		internal void Send(string message, params object[] args) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null) {
				return;
			}
			try {
				method.Invoke(this, args);
			} catch(TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			// The parent's position is added as is, without the parent's rotation and scale that
			// Unity applies.
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		// Keeps the world position.
		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 world = position;
				if(m_parent != null) {
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if(value != null) {
					value.m_children.Add(this);
				}
				position = world;
			}
		}

		public int childCount {
			get { return m_children.Count; }
		}

		public Transform GetChild(int index) {
			return m_children[index];
		}

		public IEnumerator GetEnumerator() {
			return m_children.GetEnumerator();
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds no required component, which Unity does.
		/// </summary>
		public RequireComponent(Type type) {
		}
	}
}
