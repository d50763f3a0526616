/// <summary>
/// What this build offers, and for which target it is made.
/// </summary>
public class BuildSetting
{
	private static BuildSetting mInstance = new BuildSetting();
	public static BuildSetting Instance
	{
		get { return mInstance; }
	}

	public bool showMoreGame = true;
	public BuildTrget target = BuildTrget.Any;
}
