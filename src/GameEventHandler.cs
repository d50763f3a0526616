/// <summary>
/// Parameterless void callback type for game events that pass no data to handlers.
/// </summary>
public delegate void GameEventHandler();
