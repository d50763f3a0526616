/*
 * Looks up a game text by key and picks the entry at the current language's enum number. Several
 * entries are format strings that callers fill through string.Format.
 */
using System.Collections.Generic;

/// <summary>
/// The texts of the game, one per LanguageType, in the enum's order: CN, then EN.
/// </summary>
public class Strings
{
	/// <summary>
	/// Each array is indexed by the language, so each one needs one entry per LanguageType. The
	/// placeholders must match what callers pass: Time shows 12.345 as "12.3", and LevelTitle fills
	/// {0} with a number.
	/// </summary>
	private static Dictionary<string, string[]> mStrings = new Dictionary<string, string[]>()
	{
		{ "ExitMessage", new string[] { "确定要退出游戏吗？", "Do you really want to quit?" } },
		{ "No", new string[] { "否", "No" } },
		{ "Yes", new string[] { "是", "Yes" } },
		{ "Ok", new string[] { "确定", "Ok" } },
		{ "Clear", new string[] { "清除", "Clear" } },
		{ "Hint", new string[] { "提示", "Hint" } },
		{ "Grid", new string[] { "网格", "Grid" } },
		{ "LevelTitle", new string[] { "第{0}关", "Level {0}" } },
		{ "PressToContinue", new string[] { "点击继续", "Tap to continue" } },
		{ "AddHintsMessage", new string[] { "提示已用完。点击“{0}”可再次显示图案。", "No hints left. Tap \"{0}\" to show the pattern again." } },
		{ "PageHelp", new string[] { "第{0}页：补全缺少的线条。一笔会画在所有空白格上。", "Page {0}: draw the missing lines. One stroke paints every empty tile." } },
		{ "Continue", new string[] { "继续", "Continue" } },
		{ "Restart", new string[] { "重新开始", "Restart" } },
		{ "Next", new string[] { "下一关", "Next" } },
		{ "Time", new string[] { "时间：{0:0.0}秒", "Time: {0:0.0} s" } },
		{ "Score", new string[] { "得分：{0}", "Score: {0}" } },
		{ "AchTileDrawn", new string[] { "一笔画好{0}格", "Draw {0} tiles in one stroke" } },
		{ "AchWholeTileDrawn", new string[] { "涂满整格", "Fill a whole tile" } },
		{ "AchPureLevels", new string[] { "连续{0}关不清除", "Win {0} levels in a row without a clear" } },
		{ "AchLevelsComplete", new string[] { "完成{0}关", "Complete {0} levels" } },
		{ "AchPageComplete", new string[] { "完成第{0}页", "Complete page {0}" } },
		{ "AchAllPagesComplete", new string[] { "完成所有页", "Complete every page" } },
		{ "AchAllAchievsTaken", new string[] { "获得所有成就", "Take every achievement" } }
	};

	public static string Get(string key)
	{
		// An unknown key makes the dictionary throw KeyNotFoundException.
		return mStrings[key][(int)Localizing.language];
	}
}
