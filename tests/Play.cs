using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game in the Unity stand-in as example/ does, each time in a fresh world with its own
/// data folder, and plays it by input.
/// </summary>
public static class Play
{
	public static StringWriter output;

	public static Profile profile
	{
		get { return ProfilesManager.currentProfile; }
	}

	public static string Start(string data = null, bool debug = false)
	{
		data = data ?? Path.Combine(Path.GetTempPath(), "puzzle-test-" + Guid.NewGuid().ToString("N"));
		Settings.colorScheme = ColorScheme.Light;
		Localizing.language = LanguageType.CN;
		Settings.difficulty = Difficulty.Easy;
		Host.Start(1080, 1920, data, debug);
		output = new StringWriter();
		Console.SetOut(output);
		return data;
	}

	public static void Launch()
	{
		new GameObject("App").AddComponent<App>();
		Host.Step(60);
	}

	public static string Boot(string data = null, bool debug = false)
	{
		data = Start(data, debug);
		Launch();
		return data;
	}

	/// <summary>
	/// Opens a level from saved progress: the demo won, both pages' help seen, and what extra adds.
	/// </summary>
	public static string Level(int id, string extra = "")
	{
		string data = Start();
		PlayerPrefs.SetString("Profile.Data", "{\"pgh\":[1,1],\"cl\":" + id + ",\"dc\":1" + extra + "}");
		Launch();
		return data;
	}

	/// <summary>
	/// The screen point of (u, v), in units of the tile, of a tile of the open level.
	/// </summary>
	public static Vector2 At(int tile, float u, float v)
	{
		Vector3 centre = Game.instance.tiles[tile].transform.position;
		float size = Tile.size * Game.instance.transform.localScale.x;
		return new Vector2(Screen.width / 2f + centre.x * 100f + (u - 0.5f) * size, Screen.height / 2f + centre.y * 100f + (v - 0.5f) * size);
	}

	/// <summary>
	/// Holds the pointer at the end for some frames, so that the tiles take every point first.
	/// </summary>
	public static void Stroke(List<Vector2> points, int hold = 10)
	{
		Host.MouseDown(points[0].x, points[0].y);
		foreach (Vector2 p in points)
		{
			Host.MouseMove(p.x, p.y);
		}
		Host.Step(hold);
		Host.MouseUp();
	}

	/// <summary>
	/// A stroke along the middle eight tenths of a straight line of a tile.
	/// </summary>
	public static void Line(int tile, float u1, float v1, float u2, float v2)
	{
		List<Vector2> points = new List<Vector2>();
		for (int i = 0; i <= 4; i++)
		{
			float t = 0.1f + 0.2f * i;
			points.Add(At(tile, u1 + (u2 - u1) * t, v1 + (v2 - v1) * t));
		}
		Stroke(points);
	}

	/// <summary>
	/// A stroke along the middle eight tenths of an arc of a tile.
	/// </summary>
	public static void Arc(int tile, float x, float y, float r, float a1, float a2)
	{
		List<Vector2> points = new List<Vector2>();
		for (int i = 0; i <= 8; i++)
		{
			float angle = (a1 + (a2 - a1) * (0.1f + 0.1f * i)) * System.MathF.PI / 180f;
			points.Add(At(tile, x + r * System.MathF.Cos(angle), y + r * System.MathF.Sin(angle)));
		}
		Stroke(points);
	}

	public static void WinDemo()
	{
		Line(0, 0, 1, 1, 0);
		Line(1, 0, 0, 1, 1);
		Line(3, 0, 1, 1, 0);
		Host.Step(90);
	}

	/// <summary>
	/// Level 1: one stroke a hidden tile.
	/// </summary>
	public static void WinLevel1()
	{
		Line(0, 0, 0, 1, 1);
		Line(1, 0, 1, 1, 0);
		Host.Step(90);
	}
}
