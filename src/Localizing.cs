/// <summary>
/// Holds the current language, CN by default, and raises OnLanguageChange only when a different
/// value is set.
/// </summary>
public class Localizing
{
	public static event LocalizingEventHandler OnLanguageChange;

	private static LanguageType mLanguage = LanguageType.CN;
	public static LanguageType language
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage != value)
			{
				mLanguage = value;

				if (OnLanguageChange != null)
					OnLanguageChange();
			}
		}
	}
}
