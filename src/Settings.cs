using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide settings: accuracies, page layout, hints and the colours of both schemes.
/// </summary>
public class Settings
{
	public static Difficulty difficulty = Difficulty.Easy;

	/// <summary>
	/// A careful stroke along a shape scores about 0.9 on drawing and 0.95 on the path. A sloppy
	/// one, under a tenth of a tile off, scores 0.5 to 0.75 on drawing, and a stroke through the
	/// wrong corner under 0.4 on both. One that starts a quarter of the way along a line scores
	/// about 0.67 on drawing and 0.81 on the path.
	/// </summary>
	public static float easyDrawAccuracy = 0.5f;
	public static float normalDrawAccuracy = 0.65f;
	public static float hardDrawAccuracy = 0.8f;
	public static float easyPathAccuracy = 0.75f;
	public static float normalPathAccuracy = 0.85f;
	public static float hardPathAccuracy = 0.9f;

	public static int levelsOnPage = 4;
	public static int levelColumns = 2;
	public static List<string> colorNames = new List<string>() { "red", "orange", "yellow", "lime", "green", "teal", "cyan", "blue", "purple", "pink" };
	public static int initHintsCount = 3;
	public static int addHintPeriod = 5;

	public static event SettingsEventHandler OnColorSchemeChange;

	private static Color[] mColors = new Color[]
	{
		new Color(0.91f, 0.30f, 0.24f),
		new Color(0.95f, 0.55f, 0.15f),
		new Color(0.95f, 0.77f, 0.06f),
		new Color(0.60f, 0.80f, 0.20f),
		new Color(0.18f, 0.80f, 0.44f),
		new Color(0.10f, 0.74f, 0.61f),
		new Color(0.20f, 0.70f, 0.85f),
		new Color(0.20f, 0.45f, 0.86f),
		new Color(0.61f, 0.35f, 0.71f),
		new Color(0.91f, 0.40f, 0.65f)
	};

	private static ColorScheme mColorScheme = ColorScheme.Light;
	public static ColorScheme colorScheme
	{
		get { return mColorScheme; }
		set
		{
			if (mColorScheme != value)
			{
				mColorScheme = value;

				if (OnColorSchemeChange != null)
					OnColorSchemeChange();
			}
		}
	}

	private static bool isDark
	{
		get { return mColorScheme == ColorScheme.Dark; }
	}

	#region Colors
	public static Color textColor
	{
		get { return isDark ? new Color(0.9f, 0.9f, 0.9f) : new Color(0.2f, 0.2f, 0.2f); }
	}

	public static Color buttonColor
	{
		get { return isDark ? new Color(0.5f, 0.5f, 0.55f) : new Color(0.6f, 0.6f, 0.6f); }
	}

	public static Color selectedButtonColor
	{
		get { return isDark ? new Color(1f, 0.8f, 0.2f) : new Color(0.95f, 0.6f, 0.1f); }
	}

	public static Color backColor
	{
		get { return isDark ? new Color(0.12f, 0.12f, 0.14f) : new Color(0.96f, 0.96f, 0.94f); }
	}

	public static Color fieldColor
	{
		get { return isDark ? new Color(0.18f, 0.18f, 0.2f) : Color.white; }
	}

	public static Color gridColor
	{
		get { return isDark ? new Color(0.4f, 0.4f, 0.45f) : new Color(0.75f, 0.75f, 0.75f); }
	}

	public static Color frameColor
	{
		get { return isDark ? new Color(0.55f, 0.55f, 0.6f) : new Color(0.45f, 0.45f, 0.45f); }
	}

	/// <summary>
	/// The named colour, a little lighter in the dark scheme.
	/// </summary>
	public static Color GetColor(string name)
	{
		Color color = mColors[colorNames.IndexOf(name)];
		return isDark ? Color.Lerp(color, Color.white, 0.2f) : color;
	}

	/// <summary>
	/// A pale tint of the named colour in the light scheme, a deep one in the dark scheme.
	/// </summary>
	public static Color GetBackColor(string name)
	{
		Color color = mColors[colorNames.IndexOf(name)];
		return isDark ? Color.Lerp(color, new Color(0f, 0f, 0f), 0.7f) : Color.Lerp(color, Color.white, 0.8f);
	}
	#endregion
}
