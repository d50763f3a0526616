// Stand-in for the store platform's settings. It opens no store page: it prints that the
// more-games page was asked for.
using System;

public class PlatformSetting : MonoSingletonBase<PlatformSetting>
{
	public void MoreGame()
	{
		Console.WriteLine("PlatformSetting.MoreGame: the platform's more-games page");
	}
}
