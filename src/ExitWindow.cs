/*
 * Asks the player to confirm quitting. Each time it opens it reloads its localized texts and
 * scheme colors; No plays a tap and closes, and Yes quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitWindow : Window
{
	public Text message;
	public GameObject noButton;
	public GameObject yesButton;
	public Text noLabel;
	public Text yesLabel;

	protected override void ShowWindow(bool immediate = false)
	{
		// The base display runs first, then texts and colors are refreshed so any language or
		// scheme change shows.
		base.ShowWindow(immediate);

		OnLanguageChange();
		OnColorSchemeChange();
	}

	private void OnLanguageChange()
	{
		message.text = Strings.Get("ExitMessage");
		noLabel.text = Strings.Get("No");
		yesLabel.text = Strings.Get("Yes");
	}

	private void OnColorSchemeChange()
	{
		noButton.GetComponent<Image>().color = Settings.GetColor("yellow");
		yesButton.GetComponent<Image>().color = Settings.GetColor("green");
		message.color = Settings.textColor;
	}

	public void OnNoButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		Close();
	}

	public void OnYesButtonClick()
	{
		Application.Quit();
	}
}
