/// <summary>
/// What this build offers.
/// </summary>
public class BuildSetting
{
	private static BuildSetting mInstance = new BuildSetting();
	public static BuildSetting Instance
	{
		get { return mInstance; }
	}

	public bool showMoreGame = true;
}
