/// <summary>
/// Ten sound effects: Note1 through Note8 take the values 0 to 7 in order, then Open and Tap.
/// </summary>
public enum SoundFX
{
	Note1,
	Note2,
	Note3,
	Note4,
	Note5,
	Note6,
	Note7,
	Note8,
	Open,
	Tap
}
