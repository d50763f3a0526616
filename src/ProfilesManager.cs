/// <summary>
/// Holds one static Profile; Init creates it and loads its saved data.
/// </summary>
public class ProfilesManager
{
	private static Profile mCurrentProfile;
	public static Profile currentProfile
	{
		get { return mCurrentProfile; }
	}
	
	public static void Init()
	{
		mCurrentProfile = new Profile();
		mCurrentProfile.Load();
	}
}
