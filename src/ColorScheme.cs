/// <summary>
/// Light or Dark color scheme; an unassigned ColorScheme field defaults to Light.
/// </summary>
public enum ColorScheme
{
	Light,
	Dark
}
