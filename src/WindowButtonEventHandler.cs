/// <summary>
/// Callback receiving both the Window involved and the WindowButtonType that the event concerns.
/// </summary>
public delegate void WindowButtonEventHandler(Window window, WindowButtonType buttonType);
