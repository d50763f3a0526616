using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A shape of a tile as a polyline, in tile units 0..1 with y going up.
/// </summary>
public class ShapeInfo
{
	private const int SEGMENTS = 32;

	public ShapeType type;
	public List<Vector2> points;

	/// <summary>
	/// "l" is a line from (x1, y1) to (x2, y2). "a" is an arc around (x, y) of radius r from angle
	/// a1 to a2 in degrees. "b" is a quadratic Bezier from (x1, y1) through the control (cx, cy) to
	/// (x2, y2).
	/// </summary>
	public ShapeInfo(JSONNode node)
	{
		points = new List<Vector2>();
		Vector2 p1 = new Vector2(node["x1"].AsFloat, node["y1"].AsFloat);
		Vector2 p2 = new Vector2(node["x2"].AsFloat, node["y2"].AsFloat);
		switch ((string)node["s"])
		{
			case "a":
				type = ShapeType.Arc;
				Vector2 centre = new Vector2(node["x"].AsFloat, node["y"].AsFloat);
				float r = node["r"].AsFloat;
				float a1 = node["a1"].AsFloat;
				float a2 = node["a2"].AsFloat;
				for (int i = 0; i <= SEGMENTS; i++)
				{
					float angle = (a1 + (a2 - a1) * i / SEGMENTS) * System.MathF.PI / 180f;
					points.Add(centre + new Vector2(r * System.MathF.Cos(angle), r * System.MathF.Sin(angle)));
				}
				break;
			case "b":
				type = ShapeType.Bezier;
				Vector2 control = new Vector2(node["cx"].AsFloat, node["cy"].AsFloat);
				for (int i = 0; i <= SEGMENTS; i++)
				{
					float t = i / (float)SEGMENTS;
					points.Add(Vector2.Lerp(Vector2.Lerp(p1, control, t), Vector2.Lerp(control, p2, t), t));
				}
				break;
			default:
				type = ShapeType.Line;
				points.Add(p1);
				points.Add(p2);
				break;
		}
	}
}
