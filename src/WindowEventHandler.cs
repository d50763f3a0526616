/// <summary>
/// Callback that receives the Window an event concerns and returns nothing to the raiser.
/// </summary>
public delegate void WindowEventHandler(Window window);
