using SimpleJSON;

public class PageInfo
{
	public int id;
	/// <summary>
	/// The resource name of the page's level file.
	/// </summary>
	public string levels;
	/// <summary>
	/// Set by Info from Settings.colorNames.
	/// </summary>
	public string color;
	/// <summary>
	/// 1..8, played as "Note" + n.
	/// </summary>
	public int[] notes;
	public int starsRequired;

	public PageInfo(JSONNode node, int id)
	{
		this.id = id;
		levels = node["lv"];
		notes = new int[node["nt"].Count];
		for (int i = 0; i < notes.Length; i++)
		{
			notes[i] = node["nt"][i].AsInt;
		}
		starsRequired = node["st"].AsInt;
	}
}
