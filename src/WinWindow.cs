using UnityEngine.UI;

/// <summary>
/// Shows the level's time and score. Next opens the following level, as continuous play.
/// </summary>
public class WinWindow : Window
{
	public Text timeLabel;
	public Text scoreLabel;
	public Text nextLabel;

	protected override void OnStart()
	{
		timeLabel.text = string.Format(Strings.Get("Time"), Level.instance.playTime);
		scoreLabel.text = string.Format(Strings.Get("Score"), Level.instance.score);
		nextLabel.text = Strings.Get("Next");
	}

	public void OnNextButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		ProfilesManager.currentProfile.currentLevelId = ProfilesManager.currentProfile.nextLevelId;
		ProfilesManager.currentProfile.isContinuousPlaying = true;
		App.LoadScene(SceneType.Level);
	}
}
