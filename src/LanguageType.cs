/// <summary>
/// Two language values, CN and EN; CN is zero, so it is the default.
/// </summary>
public enum LanguageType
{
	CN,
	EN
}
