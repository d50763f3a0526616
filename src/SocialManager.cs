using UnityEngine;

/// <summary>
/// Sends the score and the achievements' progress to the platform's social service.
/// </summary>
public class SocialManager
{
	public static void ReportScore()
	{
		Social.ReportScore(ProfilesManager.currentProfile.score, Info.playServicesLeaderboardId, success => { });
	}

	public static void ReportAchievement(string id)
	{
		Achievement ach = ProfilesManager.currentProfile.GetAchievementById(id);
		Social.ReportProgress(id, ach.progress, success => { });
	}
}
