/*
 * Parses one level from JSON: the width "w", the height "h", and the "tls" array of tiles stored
 * row by row. It then picks a color from the page's color and the level's slot in the page grid.
 * Because CalcColor calls Info.GetPageById, Info.pages must be loaded before any LevelInfo is
 * built.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class LevelInfo
{
	public int id;
	public int width;
	public int height;
	public string color;
	public List<TileInfo> tiles;

	public LevelInfo(JSONNode node, int id)
	{
		this.id = id;
		width = node["w"].AsInt;
		height = node["h"].AsInt;
		tiles = new List<TileInfo>();
		for (int i = 0; i < node["tls"].Count; i++)
		{
			TileInfo tile = new TileInfo(node["tls"][i]);
			tiles.Add(tile);
		}

		CalcColor();
	}

	public TileInfo GetTile(int x, int y)
	{
		// Row-major lookup: with width 3, tile (2, 1) is at index 1 * 3 + 2 = 5.
		return tiles[y * width + x];
	}

	void CalcColor()
	{
		// With 20 levels per page and 4 columns, id 27 gives page 2, slot 6, column 2, row 1.
		int pageId = (id - 1) / Settings.levelsOnPage + 1;
		PageInfo pageInfo = Info.GetPageById(pageId);
		int pageLevelId = (id - 1) % Settings.levelsOnPage;
		int column = pageLevelId % Settings.levelColumns;
		int row = pageLevelId / Settings.levelColumns;

		// Pages take turns in a repeating pattern: diagonal, horizontal, back-diagonal. Cases 0,
		// 3, 6 and 9 are diagonal.
		switch ((pageId - 1) % 10)
		{
			case 0:
				color = GetDiagonalColor(pageInfo.color, column, row);
				break;
			case 1:
				color = GetHorizontalColor(pageInfo.color, column, row);
				break;
			case 2:
				color = GetBackDiagonalColor(pageInfo.color, column, row);
				break;
			case 3:
				color = GetDiagonalColor(pageInfo.color, column, row);
				break;
			case 4:
				color = GetHorizontalColor(pageInfo.color, column, row);
				break;
			case 5:
				color = GetBackDiagonalColor(pageInfo.color, column, row);
				break;
			case 6:
				color = GetDiagonalColor(pageInfo.color, column, row);
				break;
			case 7:
				color = GetHorizontalColor(pageInfo.color, column, row);
				break;
			case 8:
				color = GetBackDiagonalColor(pageInfo.color, column, row);
				break;
			case 9:
				color = GetDiagonalColor(pageInfo.color, column, row);
				break;
		}
	}

	string GetHorizontalColor(string startColor, int x, int y)
	{
		// Each of these helpers offsets from the page color's index and wraps around ten names.
		int startIndex = Settings.colorNames.IndexOf(startColor);
		int colorIndex = (startIndex + x);
		return Settings.colorNames[colorIndex % 10];
	}

	string GetDiagonalColor(string startColor, int x, int y)
	{
		int startIndex = Settings.colorNames.IndexOf(startColor);
		// Offset by |row - column|, so column 2 on row 1 adds 1.
		int colorIndex = (startIndex + Mathf.Abs(y - x));
		return Settings.colorNames[colorIndex % 10];
	}

	string GetBackDiagonalColor(string startColor, int x, int y)
	{
		int startIndex = Settings.colorNames.IndexOf(startColor);
		// Mirrors the column first: with 4 columns, column 0 becomes 3, and on row 1 the offset is
		// 2.
		int colorIndex = (startIndex + Mathf.Abs(y - (Settings.levelColumns - x - 1)));
		return Settings.colorNames[colorIndex % 10];
	}
}
