/// <summary>
/// Complete when every page is complete.
/// </summary>
public class AllPagesCompleteAchievement : Achievement
{
	public AllPagesCompleteAchievement(AchievementInfo info) : base(info)
	{
	}

	public override void Check()
	{
		if (isComplete)
			return;

		bool complete = true;
		// Pages are counted from 1, so index i asks for page i + 1. With no pages, the achievement
		// completes at once.
		for (int i = 0; i < Info.pages.Count; i++)
		{
			complete &= ProfilesManager.currentProfile.GetPageStarsCount(i + 1) == Settings.levelsOnPage;
		}
		isComplete = complete;
		if (isComplete)
		{
			SocialManager.ReportAchievement(info.id);
		}
	}
}
