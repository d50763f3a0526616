/// <summary>
/// Two build targets: Any, which is the zero default, and VK.
/// </summary>
public enum BuildTrget
{
	Any,
	VK
}
