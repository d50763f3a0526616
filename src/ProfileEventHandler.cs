/// <summary>
/// Callback handed the Profile an event refers to, with no return value.
/// </summary>
public delegate void ProfileEventHandler(Profile profile);
