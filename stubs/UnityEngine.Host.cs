// Stand-in for the Unity player loop (UnityEngine), driven by the host one frame at a time, with
// Time, Input, Screen and the host API that example/ and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Escape
	}

	public enum TouchPhase
	{
		Began
	}

	public struct Touch
	{
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public static class Input
	{
		internal static KeyCode key;

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// No touches are ever reported here, unlike Unity, which counts the device's current
		/// touches.
		/// </summary>
		public static int touchCount { get { return 0; } }

		public static bool GetKeyDown(KeyCode keyCode)
		{
			return key == keyCode;
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentOutOfRangeException("index", "there are no touches");
		}
	}

	/// <summary>
	/// The host API. Each frame: mouse events, Start, Update, due Invokes, coroutines, OnGUI,
	/// pending Destroys with OnDestroy, then a pending scene load.
	/// </summary>
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour behaviour;
			public string method;
			public float time;
		}

		internal class Routine
		{
			public MonoBehaviour behaviour;
			public IEnumerator routine;
			public float wakeTime;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<GameObject> toDestroy = new List<GameObject>();
		internal static string sceneToLoad;
		internal static bool mouseUp;
		private static readonly List<Routine> routines = new List<Routine>();
		private static bool mouseDown;
		private static GameObject mouseTarget;
		private static int frame;

		public static bool quit { get; internal set; }

		/// <summary>
		/// Starts a fresh world: every live object is destroyed and PlayerPrefs is read from the
		/// data folder.
		/// </summary>
		public static void Start(int width, int height, string dataFolder, bool debug)
		{
			foreach (GameObject go in objects.ToArray())
			{
				DestroyNow(go);
			}
			invokes.Clear();
			routines.Clear();
			toDestroy.Clear();
			sceneToLoad = null;
			mouseTarget = null;
			quit = false;
			Screen.width = width;
			Screen.height = height;
			Debug.isDebugBuild = debug;
			PlayerPrefs.Load(dataFolder);
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames && !quit; i++)
			{
				StepFrame();
			}
		}

		public static void MouseDown(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0f);
			mouseDown = true;
			Step(1);
		}

		public static void MouseMove(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0f);
			Step(1);
		}

		public static void MouseUp()
		{
			mouseUp = true;
			Step(1);
		}

		public static void PressKey(KeyCode keyCode)
		{
			Input.key = keyCode;
			Step(1);
		}

		/// <summary>
		/// The first live component of the type.
		/// </summary>
		public static Component Find(Type type)
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T Find<T>() where T : Component
		{
			return (T)Find(typeof(T));
		}

		/// <summary>
		/// The first live object whose path ends with the given one.
		/// </summary>
		public static GameObject FindPath(string path)
		{
			return objects.Find(go => ("/" + PathOf(go)).EndsWith("/" + path));
		}

		/// <summary>
		/// One line a live object, parents first: its path, [off] when inactive, its text and its
		/// colour.
		/// </summary>
		public static string PrintScreen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in objects)
			{
				if (go.transform.parent == null)
				{
					Print(go, sb);
				}
			}
			return sb.ToString();
		}

		private static void Print(GameObject go, StringBuilder sb)
		{
			if (go.hideFlags == HideFlags.HideInHierarchy)
			{
				return;
			}
			sb.Append(PathOf(go)).Append(go.activeSelf ? "" : " [off]");
			foreach (Component c in go.components)
			{
				UI.Text text = c as UI.Text;
				if (text != null)
				{
					sb.Append(" \"").Append(text.text).Append('"');
				}
				UI.Graphic graphic = c as UI.Graphic;
				if (graphic != null)
				{
					Color color = graphic.color;
					color.a *= graphic.fadeAlpha;
					sb.Append(' ').Append(color);
				}
				if (c is SpriteRenderer)
				{
					sb.Append(' ').Append(((SpriteRenderer)c).color);
				}
				if (c is Camera)
				{
					sb.Append(" camera ").Append(((Camera)c).backgroundColor);
				}
			}
			sb.AppendLine();
			foreach (Transform child in go.transform.children)
			{
				Print(child.gameObject, sb);
			}
		}

		private static string PathOf(GameObject go)
		{
			Transform parent = go.transform.parent;
			return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
		}

		private static void StepFrame()
		{
			frame++;
			// Every frame advances exactly one sixtieth of a second here, unlike Unity, which
			// measures the real time between frames.
			Time.unscaledDeltaTime = 1f / 60f;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			if (mouseDown)
			{
				mouseTarget = HitObject();
				Send(mouseTarget, "OnMouseDown");
			}
			if (mouseUp)
			{
				Send(mouseTarget, "OnMouseUp");
				mouseTarget = null;
			}

			// Behaviours created during this step start in it too.
			for (int i = 0; i < behaviours.Count; i++)
			{
				if (!behaviours[i].started)
				{
					behaviours[i].started = true;
					Call(behaviours[i], "Start");
				}
			}

			ForEachStarted("Update");

			Invocation due;
			while ((due = invokes.Find(i => i.time <= Time.time)) != null)
			{
				invokes.Remove(due);
				Call(due.behaviour, due.method);
			}

			foreach (Routine r in routines.ToArray())
			{
				if (r.frame < frame && r.wakeTime <= Time.time)
				{
					routines.Remove(r);
					Resume(r);
				}
			}

			ForEachStarted("OnGUI");

			while (toDestroy.Count > 0)
			{
				GameObject go = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(go);
			}

			if (sceneToLoad != null)
			{
				LoadScene();
			}

			mouseDown = false;
			mouseUp = false;
			Input.key = KeyCode.None;
		}

		/// <summary>
		/// Destroys every root object not kept, then makes the scene's root object with the
		/// behaviour of that name, if one exists.
		/// </summary>
		private static void LoadScene()
		{
			string name = sceneToLoad;
			sceneToLoad = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.kept)
				{
					DestroyNow(go);
				}
			}
			GameObject root = new GameObject(name);
			Type type = BehaviourType(name);
			if (type != null)
			{
				root.AddComponent(type);
			}
		}

		internal static Type BehaviourType(string name)
		{
			foreach (Type type in typeof(Host).Assembly.GetTypes())
			{
				if (type.Name == name && typeof(MonoBehaviour).IsAssignableFrom(type))
				{
					return type;
				}
			}
			return null;
		}

		private static void ForEachStarted(string method)
		{
			int count = behaviours.Count;
			for (int i = 0; i < count && i < behaviours.Count; i++)
			{
				// Inactive objects and their behaviours are still called here, unlike Unity, which
				// calls Update and OnGUI only on active, enabled behaviours.
				if (behaviours[i].started)
				{
					Call(behaviours[i], method);
				}
			}
		}

		private static GameObject HitObject()
		{
			Camera camera = Find<Camera>();
			if (camera == null)
			{
				return null;
			}
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					RaycastHit hit;
					if (c is BoxCollider && ((BoxCollider)c).Raycast(ray, out hit, float.MaxValue))
					{
						return go;
					}
				}
			}
			return null;
		}

		private static void Send(GameObject go, string method)
		{
			if (go == null)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Call((MonoBehaviour)c, method);
				}
			}
		}

		private static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Call((MonoBehaviour)c, "OnDestroy");
					behaviours.Remove((MonoBehaviour)c);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyNow(child.gameObject);
			}
			if (go.transform.parent != null)
			{
				go.transform.parent.children.Remove(go.transform);
			}
		}

		internal static void Resume(Routine r)
		{
			if (r.behaviour == null || !r.routine.MoveNext())
			{
				return;
			}
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds waits just one frame here; Unity waits
			// on other yield instructions, such as another coroutine, until they finish.
			r.wakeTime = wait == null ? 0f : Time.time + wait.seconds;
			r.frame = frame;
			routines.Add(r);
		}

		/// <summary>
		/// Calls a method by name, as Unity does for messages and Invoke, the most derived first.
		/// </summary>
		internal static void Call(MonoBehaviour behaviour, string method)
		{
			if (behaviour == null)
			{
				return;
			}
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (info != null)
				{
					try
					{
						info.Invoke(behaviour, null);
					}
					catch (TargetInvocationException e)
					{
						// The exception leaves Step and ends the rest of the frame, unlike Unity,
						// which logs it and goes on with the next call.
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}
	}
}
