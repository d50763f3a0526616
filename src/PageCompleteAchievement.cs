/// <summary>
/// Complete when every level of page param is complete.
/// </summary>
public class PageCompleteAchievement : Achievement
{
	public PageCompleteAchievement(AchievementInfo info) : base(info)
	{
	}

	public override void Check()
	{
		if (isComplete)
			return;

		isComplete = ProfilesManager.currentProfile.GetPageStarsCount(info.param) == Settings.levelsOnPage;
		if (isComplete)
		{
			SocialManager.ReportAchievement(info.id);
		}
	}
}
