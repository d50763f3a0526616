/*
 * Reads a tile from JSON: t equal to "hidden" makes it hidden, and any other or missing value
 * makes it normal. shs lists its shapes in order.
 */
using System.Collections.Generic;
using SimpleJSON;

public class TileInfo
{
	public TileType type;
	public List<ShapeInfo> shapes;

	public TileInfo(JSONNode node)
	{
		type = (string)node["t"] == "hidden" ? TileType.Hidden : TileType.Normal;
		shapes = new List<ShapeInfo>();
		for (int i = 0; i < node["shs"].Count; i++)
		{
			shapes.Add(new ShapeInfo(node["shs"][i]));
		}
	}
}
