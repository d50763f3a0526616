/*
 * Builds a drawing board from the current level and turns pointer strokes into paint on its tiles.
 * Start scales the board to the screen and lays out tiles row by row. It then builds three sets of
 * line sprites: the optional guide grid, the inner frame lines between tiles, and the four outer
 * frame sides. While a stroke is active, Update interpolates pointer positions and paints them
 * into the tiles; on release OnMouseUp scores each unlocked tile, locks those that pass and, when
 * all pass, fades the lines and fires OnWin. Line and grid fades are HOTween tweens on public
 * factor fields, advanced manually in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Sellevio;

public class Game : MonoBehaviour
{
  /// <summary>
  /// Set in Awake and cleared in OnDestroy; the input code reaches the camera through it.
  /// </summary>
  public static Game instance;
  public Camera gameCamera;

  public GameObject back;
  public GameObject grid;
  public GameObject frame;
  /// <summary>
  /// Board span in hundredths of a world unit, since positions are divided by 100; Start splits it
  /// among the tiles of the longer side.
  /// </summary>
  public static int fieldSize = 660;
  public static int frameWidth = 6;

  public event GameEventHandler OnWin;
  public event GameEventHandler OnInit;
  public event GameEventHandler OnReset;
  public event GameEventHandler OnClear;
  public event GameEventHandler OnMove;
  public event GameTileDrawnEventHandler OnTileDrawn;
  public event GameEventHandler OnWholeTileDrawn;

  [HideInInspector] public List<Tile> tiles;
  /// <summary>
  /// Becomes true half a second after Start, when OnInit fires.
  /// </summary>
  [HideInInspector] public bool isInitialized;
  [HideInInspector] public bool hintShown;
  [HideInInspector] public bool alreadyComplete;
  /// <summary>
  /// Set at the start of each scored stroke and cleared by any tile that fails; while true,
  /// OnMouseDown starts no new stroke.
  /// </summary>
  [HideInInspector] public bool complete;
  /// <summary>
  /// The player's grid choice, kept apart from gridLinesShown so a win can fade the grid without
  /// changing that choice.
  /// </summary>
  [HideInInspector] public bool gridShown;
  /// <summary>
  /// Tween progress from 0 to 1; HOTween finds these two fields by name, so renaming them breaks
  /// the fades.
  /// </summary>
  [HideInInspector] public float linesFactor;
  [HideInInspector] public float gridFactor;
  [HideInInspector] public float startTime;
  [HideInInspector] public float finishTime;

  /// <summary>
  /// Uniform board scale from Start; Update divides hit points by it to get back to unscaled board
  /// coordinates.
  /// </summary>
  private float gameScale;
  private SpriteRenderer backRenderer;
  private BoxCollider boxCollider;
  private bool drawing;
  private Vector2 prevPos;
  /// <summary>
  /// Lines start visible, so the first ShowLines does nothing and the first HideLines fades them
  /// out.
  /// </summary>
  private bool linesShown = true;
  private List<SpriteRenderer> lineRenderers;
  private List<SpriteRenderer> sideLineRenderers;
  private Tweener linesTween;
  private Color linesStartColor;
  private Color linesEndColor;
  private Color linesCurrColor;
  private List<SpriteRenderer> gridRenderers;
  /// <summary>
  /// Alpha of the guide grid while it is shown.
  /// </summary>
  private float gridAlpha = 0.35f;
  private bool gridLinesShown;
  private Tweener gridTween;
  private Color gridStartColor;
  private Color gridEndColor;
  private Color gridCurrColor;
  private string[] tipsOfFalse = new string[] { "信手涂鸦", "灵魂画手", "白璧微瑕", "大成若缺", "涂鸦之作" };
  public bool isVideoSkin = false;
  public bool isReset = false;
  public bool isClear = false;

  private void Awake()
  {
    instance = this;
  }

  private void Start()
  {
    // Scale comes from the aspect ratio relative to 1536x2048, rounded to hundredths and doubled,
    // made larger on screens narrower than 0.73 and capped at 1.7. At 1080x1920: 0.703/0.9375 =
    // 0.75, doubled to 1.5, times 1.085 gives 1.6275. At 1536x2048 the doubled 2 is capped to 1.7.
    float scaleX = Screen.width / 1536f;
    float scaleY = Screen.height / 2048f;
    gameScale = scaleX / scaleY;
    gameScale = Mathf.Round(gameScale * 100) / 100;
    gameScale *= 2;
    if ((float)Screen.width / Screen.height < 0.73f)
    {
      gameScale *= 1.085f;
    }
    gameScale = Mathf.Min(gameScale, 1.7f);
    transform.localScale = new Vector3(gameScale, gameScale, 1);

    LevelInfo levelInfo;
    // The demo scene uses a fixed level; otherwise the profile's current level is built.
    if (App.currentScene == SceneType.Demo)
    {
      levelInfo = Info.demoLevel;
    }
    else
    {
      levelInfo = ProfilesManager.currentProfile.currentLevelInfo;
    }
    alreadyComplete = ProfilesManager.currentProfile.IsLevelComplete(ProfilesManager.currentProfile.currentLevelId);
    int maxSize = Mathf.Max(levelInfo.width, levelInfo.height);
    // Integer tile size: 660/3 = 220 for a level 3 wide, 660/4 = 165. Brush values are set only
    // for sizes 2 to 5; any other size keeps the values Tile already holds.
    Tile.size = fieldSize / maxSize;
    switch (maxSize)
    {
      case 2:
        Tile.brushSize = 50;
        Tile.brushDistance = 8;
        Tile.handBrushDistance = 10;
        break;
      case 3:
        Tile.brushSize = 32;
        Tile.brushDistance = 5;
        Tile.handBrushDistance = 6;
        break;
      case 4:
        Tile.brushSize = 24;
        Tile.brushDistance = 4;
        Tile.handBrushDistance = 5;
        break;
      case 5:
        Tile.brushSize = 20;
        Tile.brushDistance = 3;
        Tile.handBrushDistance = 4;
        break;
    }

    // Centre of the bottom-left tile, so the tiles sit centred on the origin: width 3 at size 220
    // gives -330 + 110 = -220, putting the columns at -2.2, 0 and 2.2 units.
    int startX = -levelInfo.width * Tile.size / 2 + Tile.size / 2;
    int startY = -levelInfo.height * Tile.size / 2 + Tile.size / 2;

    tiles = new List<Tile>();
    for (int i = 0; i < levelInfo.tiles.Count; i++)
    {
      GameObject tileGo = Instantiate<GameObject>(Resources.Load<GameObject>("Game/Tile"));
      tileGo.name = "Tile" + i;
      tileGo.transform.SetParent(transform, false);

      // Tiles go row by row from the bottom: index 4 in a level 3 wide is column 1, row 1, and the
      // tiles list keeps that order.
      int tileX = i % levelInfo.width;
      int tileY = i / levelInfo.width;
      tileGo.transform.localPosition = new Vector3((startX + Tile.size * tileX) / 100f, (startY + Tile.size * tileY) / 100f, 0);

      Tile tileScr = tileGo.GetComponent<Tile>();
      tileScr.info = levelInfo.tiles[i];
      tiles.Add(tileScr);
    }

    // The background spans the tiles less one frame width: 3 * 220 - 6 = 654, a scale of 6.54.
    float backScaleX = (levelInfo.width * Tile.size - frameWidth) / 100f;
    float backScaleY = (levelInfo.height * Tile.size - frameWidth) / 100f;
    back.transform.localScale = new Vector3(backScaleX, backScaleY, 1f);
    backRenderer = back.GetComponent<SpriteRenderer>();


    //====== grid

    int cellsInRow = 3;

    int linesY = 3;

    gridRenderers = new List<SpriteRenderer>();

    //Horizontals

    float lineScale = (float)(levelInfo.width * Tile.size - frameWidth) / (fieldSize - frameWidth);


    // Three guide lines per tile row at its quarter points, using integer Tile.size / 4: height 3
    // at size 220 puts row 0's lines at (-330 + 55) / 100 = -2.75, then -2.2 and -1.65. lineScale
    // is the level's span over the full field, 1 when the level fills it.
    for (int j = 0; j < levelInfo.height; j++)
    {
      for (int k = 0; k < cellsInRow; k++)
      {
        float line1Y = (-levelInfo.height * Tile.size / 2f + j * Tile.size + Tile.size / (cellsInRow + 1) * (k + 1)) / 100;

        GameObject line1 = Instantiate<GameObject>(Resources.Load<GameObject>("Game/FrameLine"));
        line1.name = "GridLineH" + j;
        line1.transform.SetParent(grid.transform, false);
        line1.transform.localPosition = new Vector3(0, line1Y, 0);
        line1.transform.localScale = new Vector3(lineScale, 0.5f, 1f);

        SpriteRenderer renderer1 = line1.GetComponent<SpriteRenderer>();
        gridRenderers.Add(renderer1);
      }
    }

    //Verticals
    lineScale = (float)(levelInfo.height * Tile.size - frameWidth) / (fieldSize - frameWidth);

    // Vertical guide lines use the same sprite turned 90 degrees, three per tile column.
    for (int i = 0; i < levelInfo.width; i++)
    {

      for (int k = 0; k < linesY; k++)
      {
        float line1X = (-levelInfo.width * Tile.size / 2f + i * Tile.size + Tile.size / (linesY + 1) * (k + 1)) / 100;

        GameObject line1 = Instantiate<GameObject>(Resources.Load<GameObject>("Game/FrameLine"));
        line1.name = "GridLineV" + i;
        line1.transform.SetParent(grid.transform, false);
        line1.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        line1.transform.localPosition = new Vector3(line1X, 0, 0);
        line1.transform.localScale = new Vector3(lineScale, 0.5f, 1f);

        SpriteRenderer renderer1 = line1.GetComponent<SpriteRenderer>();
        gridRenderers.Add(renderer1);
      }
    }


    //=============

    lineRenderers = new List<SpriteRenderer>();

    lineScale = (float)(levelInfo.width * Tile.size - frameWidth) / (fieldSize - frameWidth);

    // Inner frame lines sit only on the boundaries between tiles, so a level of height 3 gets two,
    // at -1.1 and 1.1 units, and a single row gets none.
    for (int i = 1; i < levelInfo.height; i++)
    {
      float lineHY = (-levelInfo.height * Tile.size / 2f + i * Tile.size) / 100;

      GameObject lineH = Instantiate<GameObject>(Resources.Load<GameObject>("Game/FrameLine"));
      lineH.name = "FrameLineH" + i;
      lineH.transform.SetParent(frame.transform, false);
      lineH.transform.localPosition = new Vector3(0, lineHY, 0);
      lineH.transform.localScale = new Vector3(lineScale, 1f, 1f);

      SpriteRenderer rendererH = lineH.GetComponent<SpriteRenderer>();
      lineRenderers.Add(rendererH);
    }

    lineScale = (float)(levelInfo.height * Tile.size - frameWidth) / (fieldSize - frameWidth);

    for (int i = 1; i < levelInfo.width; i++)
    {
      float lineVX = (-levelInfo.width * Tile.size / 2f + i * Tile.size) / 100f;

      GameObject lineV = Instantiate<GameObject>(Resources.Load<GameObject>("Game/FrameLine"));
      lineV.name = "FrameLineV" + i;
      lineV.transform.SetParent(frame.transform, false);
      lineV.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
      lineV.transform.localPosition = new Vector3(lineVX, 0, 0);
      lineV.transform.localScale = new Vector3(lineScale, 1f, 1f);

      SpriteRenderer rendererV = lineV.GetComponent<SpriteRenderer>();
      lineRenderers.Add(rendererV);
    }

    sideLineRenderers = new List<SpriteRenderer>();

    lineScale = (float)(levelInfo.width * Tile.size + frameWidth * 3) / (fieldSize + frameWidth * 3);

    // Outer sides are longer by three frame widths and sit half a frame width outside the tiles:
    // for height 3 at size 220 the bottom and top lie at -3.33 and 3.33.
    for (int i = 0; i < 2; i++)
    {
      GameObject lineH = Instantiate<GameObject>(Resources.Load<GameObject>("Game/FrameSideLine"));
      lineH.name = "FrameSideLineH" + i;
      lineH.transform.SetParent(frame.transform, false);
      if (i == 0)
      {
        lineH.transform.localPosition = new Vector3(0, (-levelInfo.height * Tile.size / 2f - frameWidth / 2) / 100, 0);
      }
      else
      {
        lineH.transform.localPosition = new Vector3(0, (levelInfo.height * Tile.size / 2 + frameWidth / 2) / 100f, 0);
      }
      lineH.transform.localScale = new Vector3(lineScale, 1f, 1f);

      SpriteRenderer rendererH = lineH.GetComponent<SpriteRenderer>();
      sideLineRenderers.Add(rendererH);
    }

    lineScale = (float)(levelInfo.height * Tile.size + frameWidth * 3) / (fieldSize + frameWidth * 3);

    for (int i = 0; i < 2; i++)
    {
      GameObject lineV = Instantiate<GameObject>(Resources.Load<GameObject>("Game/FrameSideLine"));
      lineV.name = "FrameSideLineV" + i;
      lineV.transform.SetParent(frame.transform, false);
      lineV.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
      if (i == 0)
      {
        lineV.transform.localPosition = new Vector3((-levelInfo.width * Tile.size / 2f - frameWidth / 2) / 100, 0, 0);
      }
      else
      {
        lineV.transform.localPosition = new Vector3((levelInfo.width * Tile.size / 2 + frameWidth / 2) / 100f, 0, 0);
      }
      lineV.transform.localScale = new Vector3(lineScale, 1f, 1f);

      SpriteRenderer rendererV = lineV.GetComponent<SpriteRenderer>();
      sideLineRenderers.Add(rendererV);
    }

    // Dividing by gameScale cancels this object's scale, so at any scale the collider is 20.48
    // world units high and that times the screen aspect wide.
    boxCollider = GetComponent<BoxCollider>();
    float screenRatio = (float)Screen.width / Screen.height;
    boxCollider.size = new Vector3(2.048f * 10 * screenRatio / gameScale, 2.048f * 10 / gameScale, 0);

    // Colours are applied only once the renderers exist; the subscription is removed in OnDestroy
    // so the static Settings event stops calling a destroyed board.
    OnColorSchemeChange();
    Settings.OnColorSchemeChange += OnColorSchemeChange;
    // OnInit listeners and the timer start half a second later.
    Invoke("DeferredFireOnInit", 0.5f);
  }

  private void CreateGrid()
  {

  }

  private void DeferredFireOnInit()
  {
    isInitialized = true;
    if (OnInit != null)
    {
      OnInit();
    }

    // startTime is taken after the OnInit listeners return.
    startTime = Time.time;
  }

  private void OnDestroy()
  {
    Settings.OnColorSchemeChange -= OnColorSchemeChange;
    instance = null;
  }

  private void OnGUI()
  {
    // The debug Win button locks every drawable tile at once, then runs the normal 0.4 s fades and
    // delayed win.
    if (App.instance.isDebug)
    {
      if (GUI.Button(new Rect(Screen.width / 2 - 30, 10, 60, 30), "Win"))
      {
        foreach (var tile in tiles)
        {
          if (tile.drawTile != null)
          {
            tile.Lock(0f);
          }
        }
        HideLines(0.4f);
        HideGridLines(0.4f);
        Invoke("DeferredFireWin", 0.4f);
      }
    }
  }

  /// <summary>
  /// Applies the scheme at once: running fades are killed and each factor is set to 1, so lines and
  /// grid jump to their end colours with the alpha their flags call for. The grid checks gridShown,
  /// the player's choice.
  /// </summary>
  private void OnColorSchemeChange()
  {
    gameCamera.backgroundColor = Settings.backColor;
    backRenderer.color = Settings.fieldColor;

    if (gridTween != null)
    {
      HOTween.Kill(gridTween);
    }
    gridEndColor = Settings.gridColor;
    gridEndColor.a = gridAlpha;
    if (!gridShown)
    {
      gridEndColor.a = 0;
    }
    gridFactor = 1;
    GridTweenUpdate();


    if (linesTween != null)
    {
      HOTween.Kill(linesTween);
    }
    linesEndColor = Settings.gridColor;
    if (!linesShown)
    {
      linesEndColor.a = 0f;
    }
    linesFactor = 1f;
    LinesTweenUpdate();
    foreach (SpriteRenderer lineRenderer in sideLineRenderers)
    {
      lineRenderer.color = Settings.frameColor;
    }

    // Level colours go into Tile and DrawTile statics; the near colour is the background at 25%
    // alpha and the success colour the background at zero alpha, and each tile then refreshes.
    LevelInfo levelInfo = App.currentScene == SceneType.Demo ? Info.demoLevel : ProfilesManager.currentProfile.currentLevelInfo;
    Color color = Settings.GetColor(levelInfo.color);
    Color backColor = Settings.GetBackColor(levelInfo.color);
    Tile.shapeColor = color;
    DrawTile.clearColor = backColor;
    DrawTile.nearColor = backColor;
    DrawTile.nearColor.a = 0.25f;
    DrawTile.successColor = backColor;
    DrawTile.successColor.a = 0f;

    foreach (var tile in tiles)
    {
      tile.UpdateColors();
    }
  }

  /// <summary>
  /// Cancels a pending win, hides the hint and grid, brings back lines a win hid, resets every
  /// drawable tile, restarts the timer and rereads whether the level was already complete, then
  /// fires OnReset.
  /// </summary>
  public void Reset()
  {
    isReset = true;
    CancelInvoke("DeferredFireWin");
    HideHint();
    HideGrid();
    complete = false;
    ShowLines();
    if (gridShown)
    {
      ShowGridLines();
    }

    foreach (var tile in tiles)
    {
      if (tile.drawTile != null)
      {
        tile.Reset();
      }
    }

    startTime = Time.time;
    finishTime = 0;
    alreadyComplete = ProfilesManager.currentProfile.IsLevelComplete(ProfilesManager.currentProfile.currentLevelId);

    if (OnReset != null)
    {
      OnReset();
      isVideoSkin = false;
    }

    PlayerPrefs.SetInt("ResetClearCount", 1);
  }

  /// <summary>
  /// Wipes paint only from unlocked tiles; locked tiles keep their finished drawing.
  /// </summary>
  public void Clear()
  {
    isClear = true;
    foreach (var tile in tiles)
    {
      if (!tile.locked && tile.drawTile != null)
      {
        tile.drawTile.Clear();
      }
    }

    if (OnClear != null)
    {
      OnClear();
    }
  }

  public void ShowHint()
  {
    // The flag makes repeat calls do nothing, here and in HideHint.
    if (hintShown) { return; }
    hintShown = true;
    foreach (var tile in tiles)
    {
      if (tile.drawTile != null)
      {
        tile.ShowHint(0f);
      }
    }
  }

  public void HideHint()
  {
    if (!hintShown) { return; }
    hintShown = false;
    foreach (var tile in tiles)
    {
      if (tile.drawTile != null)
      {
        tile.HideHint(0f);
      }
    }
  }

  /// <summary>
  /// A stroke starts only when the board is not complete, the pointer is not over UI and the ray
  /// hits this collider within 100 units; the hit point seeds the stroke.
  /// </summary>
  private void OnMouseDown()
  {
    bool overGUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    if (complete || overGUI) { return; }

    Ray ray = instance.gameCamera.ScreenPointToRay(Input.mousePosition);
    RaycastHit hit;
    if (boxCollider.Raycast(ray, out hit, 100f))
    {
      drawing = true;
      prevPos = new Vector2(hit.point.x, hit.point.y);
    }
  }

  private void OnMouseUp()
  {
    if (drawing)
    {
      drawing = false;
      // complete starts true and any failing tile clears it; with no unlocked tiles left it stays
      // true and the win sequence runs.
      complete = true;
      // Each passing tile locks 0.2 s after the previous one and plays the next page note,
      // wrapping to the first: three passes lock at 0, 0.2 and 0.4 s, delay ends at 0.6, and the
      // win fires at 1.0 s.
      float delay = 0f;
      int clearCount = 0;
      PageInfo pageInfo = ProfilesManager.currentProfile.currentPageInfo;
      int noteIndex = 0;
      foreach (var tile in tiles)
      {
        if (!tile.locked && tile.drawTile != null)
        {
          float drawPercent;
          float pathPercent;
          tile.drawTile.ComparePixels(out drawPercent, out pathPercent);
          // A difficulty outside the three cases leaves both thresholds at 0.
          float minDrawAccuracy = 0;
          float pathAccuracy = 0;
          // Both thresholds rise with difficulty.
          switch (Settings.difficulty)
          {
            case Difficulty.Normal:
              minDrawAccuracy = Settings.normalDrawAccuracy;
              pathAccuracy = Settings.normalPathAccuracy;
              break;
            case Difficulty.Easy:
              minDrawAccuracy = Settings.easyDrawAccuracy;
              pathAccuracy = Settings.easyPathAccuracy;
              break;
            case Difficulty.Hard:
              minDrawAccuracy = Settings.hardDrawAccuracy;
              pathAccuracy = Settings.hardPathAccuracy;
              break;
          }
          if (drawPercent >= minDrawAccuracy && pathPercent >= pathAccuracy)
          {
            tile.Lock(delay);
            // clearCount counts passing tiles that were blank before this stroke; OnTileDrawn
            // receives that count.
            if (tile.drawTile.wasClear)
            {
              clearCount++;
            }
            SoundManager.PlaySoundFX("Note" + pageInfo.notes[noteIndex], delay);
            noteIndex++;
            if (noteIndex == pageInfo.notes.Length)
            {
              noteIndex = 0;
            }
            delay += 0.2f;
          }
          else
          {
            // A failing tile is tinted toward nearColor by how close it came: 0.6 draw and 0.5
            // path give t = 0.4. Color.Lerp clamps, so a product of 0.75 or more shows full
            // nearColor.
            Color color = Color.Lerp(DrawTile.clearColor, DrawTile.nearColor, drawPercent * pathPercent / (0.75f));
            tile.drawTile.SetBackColor(color, 0f);
            complete = false;
          }
          // Fires once for each tile whose whole area is drawn, so one stroke can fire it several
          // times.
          if (tile.drawTile.isWholeDrawn && OnWholeTileDrawn != null)
          {
            OnWholeTileDrawn();
          }
          // Records, for the next stroke, whether this tile is still blank.
          tile.drawTile.wasClear = !tile.drawTile.wasDrawn;
        }
      }
      if (OnMove != null)
      {
        OnMove();
      }
      if (clearCount > 0 && OnTileDrawn != null)
      {
        OnTileDrawn(clearCount);
      }
      if (complete)
      {
        HideLines(delay + 0.4f);
        HideGridLines(delay + 0.4f);
        Invoke("DeferredFireWin", delay + 0.4f);
      }
    }
  }

  /// <summary>
  /// Sound and finishTime come before OnWin, so listeners can read finishTime - startTime.
  /// </summary>
  private void DeferredFireWin()
  {
    SoundManager.PlaySoundFX(SoundFX.Open);
    finishTime = Time.time;
    if (OnWin != null)
    {
      OnWin();
    }
  }

  private void Update()
  {
    // Advances the line and grid tweens, which use the manual update type.
    HOTween.ManualUpdate(Time.deltaTime);
    // A touch that begins over UI cancels any stroke OnMouseDown started.
    if (Input.touchCount > 0)
    {
      if (Input.GetTouch(0).phase == TouchPhase.Began)
      {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
          drawing = false;//当用户手指按在ui物体上时，不能画线
        }
      }
    }
    if (drawing)
    {
      Ray ray = instance.gameCamera.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;
      if (boxCollider.Raycast(ray, out hit, 100f))
      {
        Vector2 pos = new Vector2(hit.point.x, hit.point.y);
        // Steps the stroke so paint points are about handBrushDistance hundredths apart: a 0.3
        // unit move with distance 6 gives 5 steps. At least one step, so a still pointer still
        // paints.
        int distance = (int)Mathf.Round(Vector2.Distance(prevPos, pos) * 100.0f / Tile.handBrushDistance);

        distance = Mathf.Max(distance, 1);

        for (int i = 0; i < distance; i++)
        {
          // Each step paints into every drawable tile; the point is unscaled by gameScale, shifted
          // by the tile's drawDelta and turned into hundredths, giving that tile's pixel
          // coordinate.
          Vector2 drawPos = Vector2.Lerp(prevPos, pos, 1.0f / (distance) * (i + 1));
          foreach (var tile in tiles)
          {
            if (tile.drawTile != null)
            {
              int x = (int)Mathf.Round(((drawPos.x / gameScale) + tile.drawTile.drawDelta.x) * 100.0f);
              int y = (int)Mathf.Round(((drawPos.y / gameScale) + tile.drawTile.drawDelta.y) * 100.0f);

              tile.drawTile.DrawPoint(new Vector2(x, y));
            }
          }
        }

        // prevPos moves only on a hit, so after the pointer leaves the collider the stroke resumes
        // from the last hit point.
        prevPos = pos;
      }
    }

    // A set flag makes the next frame win at once, with no fade delay, and then clears itself.
    if (isVideoSkin)
    {
      HideLines(0f);
      HideGridLines(0f);
      Invoke("DeferredFireWin", 0f);
      isVideoSkin = false;
    }
  }

  /// <summary>
  /// Fades from the current colour, not from the last end colour, so an interrupted fade turns back
  /// without a jump; killing the old tween first keeps two tweens from driving linesFactor.
  /// </summary>
  public void ShowLines()
  {
    if (linesShown) { return; }
    linesShown = true;
    if (linesTween != null)
    {
      HOTween.Kill(linesTween);
    }
    linesStartColor = linesCurrColor;
    linesEndColor = Settings.gridColor;
    linesFactor = 0f;
    TweenParms parms = new TweenParms();
    parms.Prop("linesFactor", 1f);
    parms.Ease(EaseType.EaseInOutQuad);
    // Manual update type: the tween advances only on HOTween's manual update calls, not on its own
    // per-frame update. Game.Update makes that call once a frame.
    parms.UpdateType(UpdateType.Manual);
    parms.OnUpdate(LinesTweenUpdate);
    parms.OnComplete(LinesTweenComplete);
    linesTween = HOTween.To(this, 0.4f, parms);
  }

  /// <summary>
  /// Like ShowLines but to zero alpha after delay seconds; the flag changes at once, so a second
  /// call during the delay does nothing.
  /// </summary>
  public void HideLines(float delay)
  {
    if (!linesShown) { return; }
    linesShown = false;
    if (linesTween != null)
    {
      HOTween.Kill(linesTween);
    }
    linesStartColor = linesCurrColor;
    linesEndColor = Settings.gridColor;
    linesEndColor.a = 0f;
    linesFactor = 0f;
    TweenParms parms = new TweenParms();
    parms.Prop("linesFactor", 1f);
    parms.Ease(EaseType.EaseInOutQuad);
    parms.Delay(delay);
    parms.UpdateType(UpdateType.Manual);
    parms.OnUpdate(LinesTweenUpdate);
    parms.OnComplete(LinesTweenComplete);
    linesTween = HOTween.To(this, 0.4f, parms);
  }

  private void LinesTweenUpdate()
  {
    linesCurrColor = Color.Lerp(linesStartColor, linesEndColor, linesFactor);
    foreach (SpriteRenderer lineRenderer in lineRenderers)
    {
      lineRenderer.color = linesCurrColor;
    }
  }

  /// <summary>
  /// Dropping the reference keeps later calls from killing a finished tween.
  /// </summary>
  private void LinesTweenComplete()
  {
    linesTween = null;
  }

  /// <summary>
  /// ShowGrid and HideGrid change the player's choice; ShowGridLines and HideGridLines change only
  /// what is drawn.
  /// </summary>
  public void ShowGrid()
  {
    if (gridShown) { return; }
    gridShown = true;
    ShowGridLines();
  }

  public void HideGrid()
  {
    if (!gridShown) { return; }
    gridShown = false;
    HideGridLines(0f);
  }

  /// <summary>
  /// Fades to gridColor at gridAlpha over 0.4 s, in the same way as ShowLines.
  /// </summary>
  public void ShowGridLines()
  {
    if (gridLinesShown) { return; }
    gridLinesShown = true;
    if (gridTween != null)
    {
      HOTween.Kill(gridTween);
    }
    gridStartColor = gridCurrColor;
    gridEndColor = Settings.gridColor;
    gridEndColor.a = gridAlpha;
    gridFactor = 0f;
    TweenParms parms = new TweenParms();
    parms.Prop("gridFactor", 1f);
    parms.Ease(EaseType.EaseInOutQuad);
    parms.UpdateType(UpdateType.Manual);
    parms.OnUpdate(GridTweenUpdate);
    parms.OnComplete(GridTweenComplete);
    gridTween = HOTween.To(this, 0.4f, parms);
  }

  public void HideGridLines(float delay)
  {
    if (!gridLinesShown) { return; }
    gridLinesShown = false;
    if (gridTween != null)
    {
      HOTween.Kill(gridTween);
    }
    gridStartColor = gridCurrColor;
    gridEndColor = Settings.gridColor;
    gridEndColor.a = 0;
    gridFactor = 0f;
    TweenParms parms = new TweenParms();
    parms.Prop("gridFactor", 1f);
    parms.Ease(EaseType.EaseInOutQuad);
    parms.Delay(delay);
    parms.UpdateType(UpdateType.Manual);
    parms.OnUpdate(GridTweenUpdate);
    parms.OnComplete(GridTweenComplete);
    gridTween = HOTween.To(this, 0.4f, parms);
  }

  private void GridTweenUpdate()
  {
    gridCurrColor = Color.Lerp(gridStartColor, gridEndColor, gridFactor);
    foreach (SpriteRenderer renderer in gridRenderers)
    {
      renderer.color = gridCurrColor;
    }
  }

  private void GridTweenComplete()
  {
    gridTween = null;
  }
}
