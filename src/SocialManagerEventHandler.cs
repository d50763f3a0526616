/// <summary>
/// Parameterless void callback type for social manager events, carrying no arguments or result.
/// </summary>
public delegate void SocialManagerEventHandler();
