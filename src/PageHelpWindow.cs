using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells what to do on the page pageId.
/// </summary>
public class PageHelpWindow : Window
{
	public Text message;
	public Text okLabel;
	[HideInInspector] public int pageId;

	protected override void OnStart()
	{
		message.text = string.Format(Strings.Get("PageHelp"), pageId);
		okLabel.text = Strings.Get("Ok");
	}

	public void OnOkButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		Close();
	}
}
