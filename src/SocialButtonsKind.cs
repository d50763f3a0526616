/// <summary>
/// Three social button sets, Menu, Achiev and Win, with Menu as the zero default.
/// </summary>
public enum SocialButtonsKind
{
	Menu,
	Achiev,
	Win
}
