/*
 * Tracks how many levels are complete against the target info.param, capping the count at the
 * target. The achievement completes when the count reaches the target, and it reports to
 * SocialManager whenever the count changes.
 */
using UnityEngine;

public class LevelsCompleteAchievement : Achievement
{
	public override float progress
	{
		// Percentage, rounded: 7 of 20 levels gives 35.
		get { return Mathf.Round((float)count / info.param * 100); }
	}
	
	public override string progressString
	{
		get { return ((int)progress).ToString() + "%"; }
	}

	public LevelsCompleteAchievement(AchievementInfo info)
		: base(info)
	{
	}

	public override void Check()
	{
		if (isComplete)
			return;
		
		int prevCount = count;
		count = 0;
		for (var i = 0; i < Info.levels.Count; i++)
		{
			if (ProfilesManager.currentProfile.IsLevelComplete(i + 1))
				count++;
		}
		count = Mathf.Min(count, info.param);

		this.isComplete = (this.count == info.param);

		if (prevCount != count)
		{
			SocialManager.ReportAchievement(info.id);
		}
	}
}
