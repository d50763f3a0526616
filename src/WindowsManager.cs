using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens windows from UI/Windows over one background, and destroys each window once it is hidden.
/// A tap on the background goes to the top window.
/// </summary>
public class WindowsManager
{
	private static List<Window> mWindows = new List<Window>();
	private static GameObject mBackground;

	/// <summary>
	/// True when no window is open. Windows destroyed with their scene no longer count.
	/// </summary>
	public static bool completelyHidden
	{
		get
		{
			mWindows.RemoveAll(w => w == null);
			return mWindows.Count == 0;
		}
	}

	public static Window ShowWindow(WindowType type)
	{
		ShowBackground(false);
		GameObject windowObj = Object.Instantiate(Resources.Load<GameObject>("UI/Windows/" + type));
		Window window = windowObj.GetComponent<Window>();
		window.OnHideComplete += OnWindowHideComplete;
		mWindows.Add(window);
		return window;
	}

	public static void ShowBackground(bool immediate)
	{
		if (mBackground == null)
		{
			mBackground = Object.Instantiate(Resources.Load<GameObject>("UI/Windows/Background"));
			mBackground.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
			mBackground.GetComponent<Button>().onClick.AddListener(OnBackgroundClick);
		}
		mBackground.SetActive(true);
		mBackground.GetComponent<Image>().CrossFadeAlpha(1f, immediate ? 0f : 0.2f, true);
	}

	private static void OnBackgroundClick()
	{
		if (!completelyHidden)
		{
			mWindows[mWindows.Count - 1].OnBackgroundClick();
		}
	}

	private static void OnWindowHideComplete(Window window)
	{
		window.OnHideComplete -= OnWindowHideComplete;
		mWindows.Remove(window);
		Object.Destroy(window.gameObject);
		if (completelyHidden)
		{
			mBackground.SetActive(false);
		}
	}
}
