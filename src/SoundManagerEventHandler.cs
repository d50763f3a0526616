/// <summary>
/// Parameterless void callback type for sound manager events, carrying no arguments or result.
/// </summary>
public delegate void SoundManagerEventHandler();
