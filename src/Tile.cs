/*
 * Builds each tile's reference drawing by stamping a brush texture along its shapes, and shows the
 * result as a sprite tinted with shapeColor. Awake sizes the texture from the static size, so the
 * statics must be set before any tile exists. Start reads info, so info must be assigned before
 * the first frame. Hints, locking and reset tween the sprite's alpha through fadeFactor. Hidden
 * tiles keep their DrawTile and start at alpha 0, and normal tiles drop it and start opaque.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One tile of the field. Its drawing is the reference: each shape stamped with the brush every
/// brushDistance pixels. Normal tiles show the drawing; hidden tiles hide it and keep a DrawTile
/// for the player's strokes.
/// </summary>
public class Tile : MonoBehaviour
{
	/// <summary>
	/// Pixels are row-major, size by size, at index y * size + x. The path keeps stamping order,
	/// and a point repeats where one segment's end meets the next segment's start.
	/// </summary>
	public class Drawing
	{
		public Color32[] pixels;
		/// <summary>
		/// The stamp centres in pixels, within 0..size-1.
		/// </summary>
		public List<Vector2> path;
	}

	/// <summary>
	/// Hints fade the drawing in to 30% alpha.
	/// </summary>
	private const float HINT_ALPHA = 0.3f;

	public static int size;
	public static int brushSize;
	public static int brushDistance;
	public static int handBrushDistance;
	public static Color shapeColor;

	[HideInInspector] public TileInfo info;
	public DrawTile drawTile;
	[HideInInspector] public bool locked;
	[HideInInspector] public Drawing drawing;
	[HideInInspector] public float fadeFactor;

	private SpriteRenderer spriteRenderer;
	private Texture2D texture;
	private Tweener fadeTween;
	private Color fadeStartColor;
	private float alpha = 0f;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		texture = new Texture2D(size, size, TextureFormat.ARGB32, false);
		spriteRenderer.sprite = Sprite.Create(texture, new Rect(0f, 0f, size, size), new Vector2(0.5f, 0.5f));
		drawTile.sampleTile = this;
	}

	void Start()
	{
		Color32[] brush = Resources.Load<Texture2D>("Game/hand_brush_" + brushSize + "x" + brushSize).GetPixels32();
		drawing = new Drawing();
		drawing.pixels = new Color32[size * size];
		drawing.path = new List<Vector2>();
		foreach (ShapeInfo shape in info.shapes)
		{
			for (int i = 1; i < shape.points.Count; i++)
			{
				Vector2 from = shape.points[i - 1] * size;
				Vector2 to = shape.points[i] * size;
				// From (0,0) to (100,0) with brushDistance 10 gives 10 steps, which is 11 stamps
				// at x = 0, 10, ..., 100. A zero-length segment still gets 1 step.
				int steps = Mathf.Max((int)Mathf.Round(Vector2.Distance(from, to) / brushDistance), 1);
				for (int j = 0; j <= steps; j++)
				{
					Vector2 pt = Vector2.Lerp(from, to, j / (float)steps);
					// The offset centres the brush on the point. The stamp may hang past the edge,
					// where Stamp clips it, but the path point is clamped into 0..size-1.
					Stamp(brush, (int)pt.x - brushSize / 2, (int)pt.y - brushSize / 2);
					drawing.path.Add(new Vector2(Mathf.Max(Mathf.Min((int)pt.x, size - 1), 0), Mathf.Max(Mathf.Min((int)pt.y, size - 1), 0)));
				}
			}
		}
		texture.SetPixels32(drawing.pixels);
		texture.Apply();

		// Only hidden tiles keep drawTile, and Lock and Reset use it.
		if (info.type == TileType.Normal)
		{
			Destroy(drawTile.gameObject);
			drawTile = null;
			alpha = 1f;
		}
		spriteRenderer.color = GetColor();
	}

	private void Stamp(Color32[] brush, int x, int y)
	{
		for (int by = 0; by < brushSize; by++)
		{
			for (int bx = 0; bx < brushSize; bx++)
			{
				// A brush pixel is written only where it is more opaque than the pixel already
				// there, so overlapping stamps never fade earlier ones.
				if (x + bx >= 0 && x + bx < size && y + by >= 0 && y + by < size && brush[by * brushSize + bx].a > drawing.pixels[(y + by) * size + x + bx].a)
				{
					drawing.pixels[(y + by) * size + x + bx] = brush[by * brushSize + bx];
				}
			}
		}
	}

	public void UpdateColors()
	{
		// The running fade is dropped, and the sprite jumps straight to its target colour in the
		// current scheme.
		if (fadeTween != null)
		{
			HOTween.Kill(fadeTween);
			fadeTween = null;
		}
		spriteRenderer.color = GetColor();
		if (drawTile != null)
		{
			drawTile.UpdateColors();
		}
	}

	public void ShowHint(float delay)
	{
		// Locked tiles ignore hints and stay opaque.
		if (!locked)
		{
			Fade(HINT_ALPHA, delay);
		}
	}

	public void HideHint(float delay)
	{
		if (!locked)
		{
			Fade(0f, delay);
		}
	}

	public void Lock(float delay)
	{
		locked = true;
		drawTile.SetBackColor(DrawTile.successColor, delay);
		drawTile.Hide(delay);
		Fade(1f, delay);
	}

	public void Reset()
	{
		locked = false;
		// Show goes first, so its fade ends while Clear's flag still holds back the praise tip.
		drawTile.Show();
		drawTile.Clear();
		Fade(0f, 0f);
	}

	private Color GetColor()
	{
		Color color = shapeColor;
		color.a = alpha;
		return color;
	}

	private void Fade(float alpha, float delay)
	{
		if (fadeTween != null)
		{
			HOTween.Kill(fadeTween);
		}
		// Starting from the current colour lets an interrupted fade go on without a jump. GetColor
		// then gives the end colour from the new alpha.
		fadeStartColor = spriteRenderer.color;
		this.alpha = alpha;
		fadeFactor = 0f;

		TweenParms parms = new TweenParms();
		// The tween sets fadeFactor by name through reflection, so it must stay a public instance
		// member. It runs for 0.4 s on unscaled time.
		parms.Prop("fadeFactor", 1f);
		parms.Ease(EaseType.EaseOutCubic);
		parms.Delay(delay);
		parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		parms.OnUpdate(FadeTweenUpdate);
		parms.OnComplete(FadeTweenComplete);
		fadeTween = HOTween.To(this, 0.4f, parms);
	}

	private void FadeTweenUpdate()
	{
		// From alpha 0 to 0.3, an eased fadeFactor of 0.5 gives alpha 0.15.
		spriteRenderer.color = Color.Lerp(fadeStartColor, GetColor(), fadeFactor);
	}

	private void FadeTweenComplete()
	{
		fadeTween = null;
	}
}
