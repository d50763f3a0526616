/// <summary>
/// Callback that receives the MapItem an event concerns and returns nothing to the raiser.
/// </summary>
public delegate void MapItemEventHandler(MapItem item);
