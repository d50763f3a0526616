using SimpleJSON;

public class AchievementInfo
{
	public string id;
	/// <summary>
	/// Stored as the kind's number.
	/// </summary>
	public AchievementKind kind;
	public int param;

	public AchievementInfo(JSONNode node)
	{
		id = node["id"];
		kind = (AchievementKind)node["k"].AsInt;
		param = node["p"].AsInt;
	}
}
