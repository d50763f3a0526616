/// <summary>
/// Window identifiers: None is zero and names no window, followed by thirteen window kinds.
/// </summary>
public enum WindowType
{
	None,
	SettingsWindow,
	ResetWindow,
	ExitWindow,
	TryAgainWindow,
	LevelWindow,
	PauseWindow,
	WinWindow,
	PageHelpWindow,
	DifficultyWindow,
	AchievWindow,
	MessageWindow,
	ReviewWindow,
	GDPRWindow
}
