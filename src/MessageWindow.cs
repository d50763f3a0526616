using UnityEngine.UI;

/// <summary>
/// Shows the message that its opener sets. Ok is left to the opener, through OnButtonClick.
/// </summary>
public class MessageWindow : Window
{
	public Text message;
	public Text okLabel;

	protected override void OnStart()
	{
		okLabel.text = Strings.Get("Ok");
	}

	public void OnOkButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		FireButtonClick(WindowButtonType.Ok);
	}
}
