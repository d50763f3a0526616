/// <summary>
/// Scene identifiers; None is zero, so an unassigned SceneType holds None rather than a real scene.
/// </summary>
public enum SceneType
{
	None,
	Menu,
	Achievs,
	About,
	Demo,
	Pages,
	Map,
	Level,
	AWGames,
	Store
}
