/// <summary>
/// Complete when every other achievement is complete.
/// </summary>
public class AllAchievsTakenAchievement : Achievement
{
	public AllAchievsTakenAchievement(AchievementInfo info) : base(info)
	{
	}

	/// <summary>
	/// Once complete, the achievement neither checks nor reports again. It skips itself, so it
	/// completes when every other one is complete.
	/// </summary>
	public override void Check()
	{
		if (isComplete)
			return;

		bool complete = true;
		foreach (var ach in ProfilesManager.currentProfile.achievements)
		{
			complete &= ach == this || ach.isComplete;
		}
		isComplete = complete;
		if (isComplete)
		{
			SocialManager.ReportAchievement(info.id);
		}
	}
}
