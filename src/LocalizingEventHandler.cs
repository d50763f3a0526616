/// <summary>
/// Parameterless void callback type for localizing events, passing nothing and returning nothing.
/// </summary>
public delegate void LocalizingEventHandler();
