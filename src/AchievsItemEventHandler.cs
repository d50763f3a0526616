/// <summary>
/// Callback signature that receives the AchievsItem an event concerns and returns nothing to the
/// raiser.
/// </summary>
public delegate void AchievsItemEventHandler(AchievsItem item);
