/// <summary>
/// Parameterless void callback type for settings events, passing no data to its handlers.
/// </summary>
public delegate void SettingsEventHandler();
