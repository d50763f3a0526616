// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Transform,
// RectTransform and MonoBehaviour. Unwritten scenes and prefabs are made up: a new behaviour's null
// serialized references get child objects, and GetComponent adds a missing engine component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags
	{
		None,
		HideInHierarchy
	}

	public class HideInInspector : Attribute
	{
	}

	public class SpaceAttribute : Attribute
	{
	}

	public class Object
	{
		public string name;
		public HideFlags hideFlags;
		internal bool destroyed;

		/// <summary>
		/// As in Unity, a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			Host.toDestroy.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null, false);
		}

		/// <summary>
		/// Only prefabs from Resources.Load are instantiated: a new object that carries the prefab's
		/// behaviour, if it has one.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			GameObject prefab = original as GameObject;
			GameObject go = new GameObject(prefab.name + "(Clone)");
			if (parent != null)
			{
				go.transform.SetParent(parent, worldPositionStays);
			}
			if (prefab.prefabType != null)
			{
				go.AddComponent(prefab.prefabType);
			}
			return go as T;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.Find(typeof(T)) as T;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Type prefabType;
		internal bool kept;
		private bool mActive = true;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return mActive; } }

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			if (live)
			{
				Host.objects.Add(this);
			}
		}

		public void SetActive(bool value)
		{
			mActive = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			// An engine component is added as the unwritten scene would have held it.
			if (typeof(MonoBehaviour).IsAssignableFrom(type) || type.IsAbstract)
			{
				return null;
			}
			return AddComponent(type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour behaviour = c as MonoBehaviour;
			if (behaviour != null)
			{
				Host.behaviours.Add(behaviour);
				FillReferences(behaviour);
				Host.Call(behaviour, "Awake");
			}
			return c;
		}

		/// <summary>
		/// Each null public field of type GameObject or of a Component type, not [HideInInspector],
		/// gets a new child named after the field, carrying that component.
		/// </summary>
		private void FillReferences(MonoBehaviour behaviour)
		{
			foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = field.FieldType;
				bool reference = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
				if (!reference || field.IsDefined(typeof(HideInInspector)) || field.GetValue(behaviour) != null)
				{
					continue;
				}
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(transform, false);
				field.SetValue(behaviour, type == typeof(GameObject) ? child : child.GetComponent(type) ?? child.AddComponent(type));
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform mParent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return mParent; } }

		/// <summary>
		/// The parent's position plus its scale times the local position. Rotation is ignored.
		/// </summary>
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, localPosition); }
		}

		internal Vector3 lossyScale
		{
			get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
		}

		/// <summary>
		/// The game always passes false, so the local position is kept as it is.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (mParent != null)
			{
				mParent.children.Remove(this);
			}
			mParent = parent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
		}

		/// <summary>
		/// Any missing part of the path is made as an empty object.
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.Find(c => c.gameObject.name == part);
				if (next == null)
				{
					next = new GameObject(part).transform;
					next.SetParent(t, false);
				}
				t = next;
			}
			return t;
		}
	}

	/// <summary>
	/// Every transform is one; the anchored positions are the local position.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Invocation { behaviour = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);
		}

		/// <summary>
		/// Runs to the first yield at once, as Unity does.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Host.Resume(new Host.Routine { behaviour = this, routine = routine });
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
