/// <summary>
/// Completed by Level when a tile is drawn over whole; its param is 0.
/// </summary>
public class WholeTileDrawnAchievement : TileDrawnAchievement
{
	public WholeTileDrawnAchievement(AchievementInfo info) : base(info)
	{
	}
}
