/*
 * Lets the player paint onto a transparent texture the size of one tile, then scores the result
 * against a sample tile's drawing. DrawPoint only queues brush centers. Update stamps at most 20
 * of them per frame into the shared pixels array and uploads the texture once. ComparePixels
 * measures area overlap and path coverage and decides whether the attempt must be cleared. A
 * background sprite and the painted sprite each fade through a HOTween tween that drives a public
 * factor field, and the tween callbacks show random tips while reading and resetting the isClear
 * and isReset flags on Game.instance.
 */
using UnityEngine;

public class DrawTile : MonoBehaviour
{
	[HideInInspector] public Tile sampleTile;
	public GameObject back;
	[HideInInspector] public Color32[] pixels;
	/// <summary>
	/// Offset from the sample tile's local position, set in Start using half the tile size in world
	/// units.
	/// </summary>
	[HideInInspector] public Vector2 drawDelta;
	[HideInInspector] public bool wasClear = true;
	[HideInInspector] public bool wasDrawn = false;
	[HideInInspector] public bool isWholeDrawn = false;
	[HideInInspector] public bool needClear = false;

	/// <summary>
	/// HOTween drives this field by its name in SetBackColor, so renaming it breaks the tween;
	/// showFactor works the same way.
	/// </summary>
	[HideInInspector] public float backFactor = 0f;
	[HideInInspector] public float showFactor = 0f;

	private SpriteRenderer spriteRenderer;
	private Texture2D texture;

	private Color32[] brushPixels;

	/// <summary>
	/// Brush centers in texture pixel coordinates, added by DrawPoint and consumed oldest first by
	/// Update.
	/// </summary>
	private System.Collections.Generic.List<Vector2> pointsQueue = new System.Collections.Generic.List<Vector2>();
	private bool needApply = false;

	private SpriteRenderer backSpriteRenderer;
	private Holoville.HOTween.Tweener backTween;
	private Color backStartColor;
	private Color backEndColor;

	/// <summary>
	/// All three colors share one tint and differ only in alpha, giving background states from
	/// opaque to invisible.
	/// </summary>
	public static Color clearColor = new Color(1f, 0.5f, 0.5f, 1f);
	public static Color nearColor = new Color(1f, 0.5f, 0.5f, 0.25f);
	public static Color successColor = new Color(1f, 0.5f, 0.5f, 0f);

	private string[] tipsOfTrue = new string[]
	{
		"妙笔传神",
		"妙手丹青",
		"神乎其技",
		"完美无瑕",
		"无可挑剔",
		"刻画入微"
	};

	private string[] tipsOfFalse = new string[]
	{
		"信手涂鸦",
		"灵魂画手",
		"白璧微瑕",
		"大成若缺",
		"涂鸦之作"
	};

	private bool shown = true;
	private Holoville.HOTween.Tweener showTween;
	private Color showStartColor;
	private Color showEndColor;

	void Awake()
	{
		backSpriteRenderer = back.GetComponent<SpriteRenderer>();

		texture = new Texture2D(Tile.size, Tile.size, TextureFormat.ARGB32, false);
		texture.wrapMode = TextureWrapMode.Clamp;
		Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, Tile.size, Tile.size), new Vector2(0.5f, 0.5f));
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;
	}

	void Start()
	{
		// Sprite.Create defaults to 100 pixels per unit, so dividing by 100 gives the tile's width
		// in world units.
		float scale = Tile.size / 100f;
		back.transform.localScale = new Vector3(scale, scale, 1f);

		drawDelta = new Vector2(-(sampleTile.transform.localPosition.x - Tile.size / 100f / 2f), -(sampleTile.transform.localPosition.y - Tile.size / 100f / 2f));

		// The brush texture is read as brushSize by brushSize pixels, because DrawBrush indexes it
		// that way.
		Texture2D brush = Resources.Load<Texture2D>("Game/hand_brush_" + Tile.brushSize + "x" + Tile.brushSize);
		brushPixels = brush.GetPixels32();

		// Allocated before Clear, which fills this array and uploads it.
		pixels = new Color32[Tile.size * Tile.size];
		Clear();
	}

	public void UpdateColors()
	{
		// Keeps the background's current alpha so its visible or hidden state survives the color
		// change.
		float alpha = backSpriteRenderer.color.a;
		Color color = clearColor;
		color.a = alpha;
		backSpriteRenderer.color = color;

		// Applied at once without a tween, unlike Show and Hide.
		showEndColor = Tile.shapeColor;
		showEndColor.a = shown ? 1f : 0f;
		spriteRenderer.color = showEndColor;
	}

	public void Clear()
	{
		pointsQueue.Clear();

		wasClear = true;
		wasDrawn = false;
		isWholeDrawn = false;
		needClear = false;

		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = new Color32(0, 0, 0, 0);
		}

		texture.SetPixels32(pixels);
		texture.Apply();

		// Marks the clear so BackTweenUpdate skips its tip; BackTweenComplete resets the flag.
		Game.instance.isClear = true;
		SetBackColor(DrawTile.clearColor, 0f);
	}

	public void DrawPoint(Vector2 pt)
	{
		// Accepts centers up to half a brush outside the tile so strokes can reach the edges.
		if (pt.x <= -Tile.brushSize / 2f || pt.x >= Tile.size + Tile.brushSize / 2 || pt.y <= -Tile.brushSize / 2f || pt.y >= Tile.size + Tile.brushSize / 2)
		{
			return;
		}

		pointsQueue.Add(pt);
	}

	private void DrawBrush(Vector2 pt)
	{
		// Integer division: with brushSize 8 and pt (10.7, 3.2) the stamp starts at (6, -1), and
		// the row at -1 is skipped below.
		int x = (int)pt.x - Tile.brushSize / 2;
		int y = (int)pt.y - Tile.brushSize / 2;

		for (int by = 0; by < Tile.brushSize; by++)
		{
			for (int bx = 0; bx < Tile.brushSize; bx++)
			{
				if (x + bx < 0 || x + bx >= Tile.size || y + by < 0 || y + by >= Tile.size)
				{
					continue;
				}

				Color32 pixel = pixels[(y + by) * Tile.size + x + bx];
				Color32 bpixel = brushPixels[by * Tile.brushSize + bx];
				// Keeps the higher alpha, so overlapping stamps never thin an existing stroke; on
				// a tie the brush pixel wins.
				pixels[(y + by) * Tile.size + x + bx] = pixel.a <= bpixel.a ? bpixel : pixel;
			}
		}

		wasDrawn = true;
		needApply = true;
	}

	private void ApplyDraws()
	{
		if (!needApply)
		{
			return;
		}

		texture.SetPixels32(pixels);
		texture.Apply();
		needApply = false;
	}

	private void Update()
	{
		if (pointsQueue.Count > 0)
		{
			// Caps the work at 20 stamps per frame; the rest wait for later frames, and the
			// texture uploads once per frame.
			for (int i = 0; i < 20 && pointsQueue.Count > 0; i++)
			{
				DrawBrush(pointsQueue[0]);

				pointsQueue.RemoveAt(0);
			}

			ApplyDraws();
		}
	}

	/// <summary>
	/// Expects the sample's pixels array to have this tile's length and every path point to lie
	/// inside the tile.
	/// </summary>
	public void ComparePixels(out float drawPercent, out float pathPercent)
	{
		int pixelsInRight = 0;
		int pixelsInClientArea = 0;
		int pixelsInRefarea = 0;

		for (int i = 0; i < sampleTile.drawing.pixels.Length; i++)
		{
			if (sampleTile.drawing.pixels[i].a > 0 && pixels[i].a > 0)
			{
				pixelsInRight++;
			}
			if (pixels[i].a > 0)
			{
				pixelsInClientArea++;
			}
			if (sampleTile.drawing.pixels[i].a > 0)
			{
				pixelsInRefarea++;
			}
		}

		drawPercent = 0f;
		if (pixelsInClientArea > 0 && pixelsInRefarea > 0)
		{
			// The size ratio is folded to at most 1, squared, then multiplied by precision. With
			// 120 pixels painted and 100 in the reference, c = (1/1.2)^2 ≈ 0.69. If 90 pixels
			// overlap, p = 0.75, so drawPercent ≈ 0.52.
			float c = pixelsInClientArea / (float)pixelsInRefarea;
			if (c > 1f) c = 1f / c;
			c *= c;
			float p = pixelsInRight / (float)pixelsInClientArea;
			drawPercent = p * c;
		}
		
		// True only when every pixel has some alpha.
		isWholeDrawn = (pixelsInClientArea == sampleTile.drawing.pixels.Length);

		int count = 0;
		foreach (var p in sampleTile.drawing.path)
		{
			int k = (int)p.y * Tile.size + (int)p.x;
			if (pixels[k].a > 0)
			{
				count++;
			}
		}

		pathPercent = 0f;
		if (sampleTile.drawing.path.Count > 0)
		{
			pathPercent = count / (float)sampleTile.drawing.path.Count;
		}

		needClear = false;
		// Judged only once the painted area reaches the reference area; a smaller drawing never
		// requests a clear here.
		if (pixelsInClientArea >= pixelsInRefarea)
		{
			float drawAccuracy = 0f;
			float pathAccuracy = 0f;
			switch (Settings.difficulty)
			{
				case Difficulty.Easy:
					drawAccuracy = Settings.easyDrawAccuracy;
					pathAccuracy = Settings.easyPathAccuracy;
					break;
				case Difficulty.Normal:
					drawAccuracy = Settings.normalDrawAccuracy;
					pathAccuracy = Settings.normalPathAccuracy;
					break;
				case Difficulty.Hard:
					drawAccuracy = Settings.hardDrawAccuracy;
					pathAccuracy = Settings.hardPathAccuracy;
					break;
			}

			// Falling below either threshold for the current difficulty marks the drawing for
			// clearing.
			if (drawPercent < drawAccuracy || pathPercent < pathAccuracy)
			{
				needClear = true;
			}
		}
	}

	public void SetBackColor(Color color, float delay = 0f)
	{
		// Killing the running tween stops it from overwriting the new fade; the new fade starts
		// from the color shown now.
		if (backTween != null)
		{
			Holoville.HOTween.HOTween.Kill(backTween);
		}

		backStartColor = backSpriteRenderer.color;
		backEndColor = color;
		backFactor = 0f;

		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Prop("backFactor", 1f);
		parms.Ease(Holoville.HOTween.EaseType.EaseOutCubic);
		parms.Delay(delay);
		parms.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
		parms.OnUpdate(BackTweenUpdate);
		parms.OnComplete(BackTweenComplete);
		backTween = Holoville.HOTween.HOTween.To(this, 0.4f, parms);
	}

	private void BackTweenUpdate()
	{
		Color color = Color.Lerp(backStartColor, backEndColor, backFactor);
		backSpriteRenderer.color = color;

		// Runs on every tween update. A real color change toward a visible target, with no clear
		// or reset pending, shows a random entry from tipsOfFalse.
		if (backStartColor.Equals(backEndColor) == false)
		{
			if (Game.instance.isClear == false && Game.instance.isReset == false && backEndColor.a > 0f && Level.instance != null)
			{
				string text = tipsOfFalse[Random.Range(0, tipsOfFalse.Length)];
				Level.instance.ShowTips(text, false);
			}
		}

		// Cleared on each update, so a reset only holds back tips until the next back tween
		// updates.
		Game.instance.isReset = false;
	}

	private void BackTweenComplete()
	{
		backTween = null;
		Game.instance.isClear = false;
	}

	public void Show(float delay = 0f)
	{
		// Repeated calls with no change of state start no tween.
		if (shown)
		{
			return;
		}

		shown = true;

		StartShowTween(delay);
	}

	public void Hide(float delay = 0f)
	{
		if (!shown)
		{
			return;
		}

		shown = false;

		StartShowTween(delay);
	}

	private void StartShowTween(float delay = 0f)
	{
		if (showTween != null)
		{
			Holoville.HOTween.HOTween.Kill(showTween);
		}

		showStartColor = spriteRenderer.color;

		showEndColor = Tile.shapeColor;
		// Alpha 1 fades in and 0 fades out, starting from the color on screen now.
		showEndColor.a = (shown ? 1f : 0f);

		showFactor = 0f;

		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Prop("showFactor", 1f);
		parms.Ease(Holoville.HOTween.EaseType.EaseOutCubic);
		parms.Delay(delay);
		parms.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
		parms.OnUpdate(ShowTweenUpdate);
		parms.OnComplete(ShowTweenComplete);
		showTween = Holoville.HOTween.HOTween.To(this, 0.4f, parms);
	}

	private void ShowTweenUpdate()
	{
		Color color = Color.Lerp(showStartColor, showEndColor, showFactor);
		spriteRenderer.color = color;
	}

	private void ShowTweenComplete()
	{
		showTween = null;

		// When either a show or a hide completes, shows a random tipsOfTrue entry unless a reset
		// or clear is pending, then clears both flags.
		if (Game.instance.isReset == false && Game.instance.isClear == false  && Level.instance != null)
		{
			string text = tipsOfTrue[Random.Range(0, tipsOfTrue.Length)];
			Level.instance.ShowTips(text, true);
		}

		Game.instance.isReset = false;
		Game.instance.isClear = false;
	}
}
