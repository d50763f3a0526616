/// <summary>
/// Completes once the current profile's pureLevelsCount reaches info.param. Check caps count at
/// that value and stops after completion, and the first change to complete reports the id to
/// SocialManager. Progress is 0 or 100 only.
/// </summary>
public class PureLevelsAchievement : Achievement
{
	public override bool isComplete
	{
		get { return mIsComplete; }
		set
		{
			if (mIsComplete != value)
			{
				mIsComplete = value;
				
				if (mIsComplete)
				{
					SocialManager.ReportAchievement(info.id);
				}
			}
		}
	}

	public override float progress
	{
		get { return isComplete ? 100.0f : 0.0f; }
	}

	public override string progressString
	{
		get { return string.Empty; }
	}

	public PureLevelsAchievement(AchievementInfo info) : base(info)
	{

	}
	
	public override void Check()
	{
		if (isComplete)
			return;

		count = System.Math.Min(ProfilesManager.currentProfile.pureLevelsCount, info.param);
		isComplete = count == info.param;
	}
}
