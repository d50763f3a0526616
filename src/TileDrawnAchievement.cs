/// <summary>
/// Completed by Level when a release draws param tiles at once. Check does nothing.
/// </summary>
public class TileDrawnAchievement : Achievement
{
	public override bool isComplete
	{
		get { return mIsComplete; }
		set
		{
			if (mIsComplete != value)
			{
				mIsComplete = value;

				// Reports only on the change to complete.
				if (mIsComplete)
				{
					SocialManager.ReportAchievement(info.id);
				}
			}
		}
	}

	public TileDrawnAchievement(AchievementInfo info) : base(info)
	{
	}
}
