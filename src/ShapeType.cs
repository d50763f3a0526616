/// <summary>
/// Three shape kinds, Line, Arc and Bezier, with Line as the zero default.
/// </summary>
public enum ShapeType
{
	Line,
	Arc,
	Bezier
}
