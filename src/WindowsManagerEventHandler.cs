/// <summary>
/// Parameterless void callback type for windows manager events, carrying no arguments or result.
/// </summary>
public delegate void WindowsManagerEventHandler();
