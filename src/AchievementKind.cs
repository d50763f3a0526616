/// <summary>
/// Seven achievement kinds, from TileDrawn at zero up to AllAchievsTaken as the last value.
/// </summary>
public enum AchievementKind
{
	TileDrawn,
	WholeTileDrawn,
	PureLevels,
	LevelsComplete,
	PageComplete,
	AllPagesComplete,
	AllAchievsTaken
}
