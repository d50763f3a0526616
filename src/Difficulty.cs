/// <summary>
/// Three difficulty levels numbered Easy 0, Normal 1, Hard 2, so numeric comparison follows that
/// order.
/// </summary>
public enum Difficulty
{
	Easy,
	Normal,
	Hard
}
