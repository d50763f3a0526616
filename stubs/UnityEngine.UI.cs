// Stand-in for Unity UI and its neighbours (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.SceneManagement). Nothing is drawn; the host prints texts
// and colours.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> mListeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			mListeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in mListeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : Component
	{
		public Color color = Color.white;
		internal float fadeAlpha = 1f;

		/// <summary>
		/// The stand-in takes the end alpha at once.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeAlpha = alpha;
		}
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
	}

	public class Button : Component
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();

		/// <summary>
		/// Nothing of the UI is drawn over the field, so the pointer is never over it.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId = -1)
		{
			return false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Loads at the end of the frame.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Host.sceneToLoad = sceneName;
		}
	}
}
