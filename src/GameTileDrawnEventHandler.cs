/// <summary>
/// Callback for tile-drawn events, receiving the number of tiles as an int argument.
/// </summary>
public delegate void GameTileDrawnEventHandler(int tilesCount);
