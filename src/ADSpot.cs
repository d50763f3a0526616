/// <summary>
/// Six ADSpot values naming where an AD is tied in; SelectLevel is the zero default.
/// </summary>
public enum ADSpot
{
	SelectLevel,
	Complete,
	UnlockLevelPages,
	PerfectSkip,
	InfoADShow,
	InfoADHide
}
