/*
 * Pause window: Continue closes it, and Restart closes it and then resets Game.instance. Both
 * labels are set in the current language when the window starts.
 */
using UnityEngine.UI;

public class PauseWindow : Window
{
	public Text continueLabel;
	public Text restartLabel;

	protected override void OnStart()
	{
		continueLabel.text = Strings.Get("Continue");
		restartLabel.text = Strings.Get("Restart");
	}

	public void OnContinueButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		Close();
	}

	/// <summary>
	/// Closes, then starts the level again.
	/// </summary>
	public void OnRestartButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		Close();
		Game.instance.Reset();
	}
}
