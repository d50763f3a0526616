using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of the windows that WindowsManager opens. A window shows at Start, after OnStart.
/// Close hides it and then raises OnHideComplete.
/// </summary>
public class Window : MonoBehaviour
{
	public event WindowButtonEventHandler OnButtonClick;
	public event WindowEventHandler OnHideComplete;

	void Start()
	{
		OnStart();
		ShowWindow();
		Settings.OnColorSchemeChange += UpdateBackColor;
	}

	void OnDestroy()
	{
		Settings.OnColorSchemeChange -= UpdateBackColor;
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void ShowWindow(bool immediate = false)
	{
		gameObject.SetActive(true);
		GetComponent<Image>().CrossFadeAlpha(1f, immediate ? 0f : 0.2f, true);
		UpdateBackColor();
	}

	private void UpdateBackColor()
	{
		GetComponent<Image>().color = Settings.backColor;
	}

	public virtual void OnBackgroundClick()
	{
		Close();
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);
		if (OnHideComplete != null)
		{
			OnHideComplete(this);
		}
	}

	protected void FireButtonClick(WindowButtonType buttonType)
	{
		if (OnButtonClick != null)
		{
			OnButtonClick(this, buttonType);
		}
	}
}
