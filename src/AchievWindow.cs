using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a taken achievement: its name and its progress.
/// </summary>
public class AchievWindow : Window
{
	public Text nameLabel;
	public Text progressLabel;
	[HideInInspector] public Achievement achievement;

	protected override void OnStart()
	{
		nameLabel.text = string.Format(Strings.Get("Ach" + achievement.info.kind), achievement.info.param);
		progressLabel.text = achievement.progressString;
	}

	public void OnOkButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		Close();
	}
}
