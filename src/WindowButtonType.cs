/// <summary>
/// Window button kinds Close, Ok and Cancel, with Close as the zero default.
/// </summary>
public enum WindowButtonType
{
	Close,
	Ok,
	Cancel
}
