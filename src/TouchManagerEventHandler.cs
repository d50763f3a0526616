/// <summary>
/// Parameterless void callback type for touch manager events, carrying no arguments or result.
/// </summary>
public delegate void TouchManagerEventHandler();
