/*
 * Loads the game's static catalog from JSON text assets in Resources, in a fixed order: the page
 * list, then each page's level file, then the achievements file with the Play Services ids, and
 * finally a demo level built from an inline string. Every list and id here is static and shared,
 * so Init must run before anything reads them. Pages must be filled before levels, because each
 * LevelInfo constructor looks up its page through GetPageById to pick its color.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Info
{
	public static List<PageInfo> pages;
	public static List<LevelInfo> levels;
	public static List<AchievementInfo> achievements;
	public static string playServicesAppId;
	public static string playServicesLeaderboardId;
	public static LevelInfo demoLevel;

	public static void Init()
	{
		JSONNode node = JSON.Parse(Resources.Load<TextAsset>("level-pages").ToString());
		pages = new List<PageInfo>();
		for (int i = 0; i < node["pgs"].Count; i++)
		{
			// Page ids are 1-based (i + 1), which matches the id - 1 lookup in GetPageById.
			PageInfo info = new PageInfo(node["pgs"][i], i + 1);
			// Page colors cycle through ten color names starting at index 6: page 1 gets
			// colorNames[6] and page 5 gets colorNames[0].
			info.color = Settings.colorNames[(i + 6) % 10];
			pages.Add(info);
		}

		// Level ids run on across pages without restarting. If page 1 holds 3 levels, the first
		// level of page 2 gets id 4.
		int levelId = 0;
		levels = new List<LevelInfo>();
		for (int i = 0; i < pages.Count; i++)
		{
			node = JSON.Parse(Resources.Load<TextAsset>(pages[i].levels).ToString());
			for (int j = 0; j < node["lvs"].Count; j++)
			{
				levelId++;
				LevelInfo levelInfo = new LevelInfo(node["lvs"][j], levelId);
				levels.Add(levelInfo);
			}
		}

		node = JSON.Parse(Resources.Load<TextAsset>("achievements").ToString());
		playServicesAppId = node["app"]["ps"];
		playServicesLeaderboardId = node["lb"]["ps"];
		achievements = new List<AchievementInfo>();
		for (int i = 0; i < node["ach"].Count; i++)
		{
			string id = node["ach"][i]["id"];
			// Achievements with these two ids are skipped and never enter the achievements list.
			if (id == "td4" || id == "td5")
				continue;
			
			AchievementInfo achinfo = new AchievementInfo(node["ach"][i]);
			achievements.Add(achinfo);
		}

		node = JSON.Parse(GetDemoLevel());
		// The demo level gets id 0 and is kept outside the levels list, so GetLevelById never
		// returns it.
		demoLevel = new LevelInfo(node, 0);
	}

	public static PageInfo GetPageById(int id)
	{
		// Takes a 1-based id. An id of 0 or one past the count throws ArgumentOutOfRangeException.
		return pages[id - 1];
	}

	public static LevelInfo GetLevelById(int id)
	{
		return levels[id - 1];
	}

	private static string GetDemoLevel()
	{
		return "{\"w\":\"2\",\"h\":\"2\",\"n\":\"0\",\"tls\":[{\"t\":\"hidden\",\"shs\":[{\"s\":\"l\",\"x1\":\"0\",\"y1\":\"1\",\"x2\":\"1\",\"y2\":\"0\"},]},{\"t\":\"hidden\",\"shs\":[{\"s\":\"l\",\"x1\":\"0\",\"y1\":\"0\",\"x2\":\"1\",\"y2\":\"1\"},]},{\"shs\":[{\"s\":\"l\",\"x1\":\"0\",\"y1\":\"0\",\"x2\":\"1\",\"y2\":\"1\"},]},{\"t\":\"hidden\",\"shs\":[{\"s\":\"l\",\"x1\":\"0\",\"y1\":\"1\",\"x2\":\"1\",\"y2\":\"0\"},]},]}";
	}
}
