/// <summary>
/// Callback that receives the PagesItem an event concerns and returns nothing to the raiser.
/// </summary>
public delegate void PagesItemEventHandler(PagesItem item);
