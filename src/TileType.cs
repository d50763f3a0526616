/// <summary>
/// Two tile kinds: Normal, which is the zero default, and Hidden.
/// </summary>
public enum TileType
{
	Normal,
	Hidden
}
