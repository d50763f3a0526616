/*
 * Boots the game from fresh or reused data folders and checks the first-start demo, the progress
 * saved under Profile.Data, and achievements earned both by play and from loaded progress. Passing
 * a folder returned by Play.Boot or Play.Level back into Play.Boot restarts the game with what the
 * previous run saved. Texts are compared in Chinese because Play.Start sets that language.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start, the game data, progress and achievements.
/// </summary>
public class StartTests
{
	[Fact]
	public void FirstStartPlaysTheDemoThenLevelOneWithItsPageHelpAndTheNextStartOpensTheLevelAlone()
	{
		// A fresh data folder means a first start, so the demo opens and its colour is used for
		// the shapes.
		string data = Play.Boot();
		Assert.NotNull(Host.Find<Demo>());
		Assert.Equal(Settings.GetColor(Info.demoLevel.color), Tile.shapeColor);
		Assert.NotEqual(Info.demoLevel.color, Play.profile.currentLevelInfo.color);

		Play.WinDemo();
		Assert.True(Play.profile.demoCompleted);
		Assert.Null(Host.Find<Demo>());
		Assert.Equal("第1关", Host.Find<Level>().levelTitle.text);
		Assert.Equal(1, Host.Find<PageHelpWindow>().pageId);
		Assert.True(Host.FindPath("Background(Clone)").activeSelf);
		Assert.Equal("第1页：补全缺少的线条。一笔会画在所有空白格上。", Host.Find<PageHelpWindow>().message.text);

		// Booting again on the same folder loads the saved demo win, so level 1 opens with no demo
		// and no page help.
		Play.Boot(data);
		Assert.Null(Host.Find<Demo>());
		Assert.NotNull(Host.Find<Level>());
		Assert.Null(Host.Find<PageHelpWindow>());
	}

	[Fact]
	public void AWinIsSavedAndTheNextStartRestoresIt()
	{
		string data = Play.Level(1);
		Play.WinLevel1();
		// The saved entry for level 1 holds 1 in lvs and the play time in tenths in tms; a play
		// time of 4.26 s is stored as 43.
		JSONNode values = JSON.Parse(PlayerPrefs.GetString("Profile.Data"));
		Assert.Equal(1, values["lvs"][0].AsInt);
		Assert.Equal(Mathf.Round(Host.Find<Level>().playTime * 10), values["tms"][0].AsInt);
		Assert.Equal("lc1", (string)values["ach"][4]["id"]);
		Assert.Equal(1, values["ach"][4]["c"].AsInt);
		int score = Play.profile.score;
		Assert.True(score > 0);

		// The achievement window comes before the win window, so it is dismissed first.
		Host.Find<AchievWindow>().OnOkButtonClick();
		Host.Step(1);
		Host.Find<WinWindow>().OnNextButtonClick();
		Host.Step(1);

		Play.Boot(data);
		Assert.Equal(1, Play.profile.starsCount);
		Assert.Equal(score, Play.profile.score);
		Assert.True(Play.profile.GetAchievementById("lc1").isComplete);
		Assert.Equal("第2关", Host.Find<Level>().levelTitle.text);
	}

	[Fact]
	public void PageAchievementsCompleteFromPlayAndAllAchievsTakenFromLoadedProgress()
	{
		// The loaded lvs marks entries 2 to 8 complete, which completes the second page but not
		// the first.
		Play.Level(1, ",\"lvs\":[0,1,1,1,1,1,1,1]");
		Assert.Null(Play.profile.GetAchievementById("td4"));
		Assert.True(Play.profile.GetAchievementById("pc2").isComplete);
		Assert.False(Play.profile.GetAchievementById("pc1").isComplete);

		Play.WinLevel1();
		Assert.True(Play.profile.GetAchievementById("pc1").isComplete);
		Assert.True(Play.profile.GetAchievementById("apc").isComplete);
		Assert.True(Play.profile.GetAchievementById("lc8").isComplete);
		Assert.Contains("Social.ReportProgress apc 100", Play.output.ToString());

		// Nine achievements are loaded as complete, and aat is then taken from this list alone,
		// with no play.
		string taken = string.Join(",", new[] { "td2", "td3", "wtd", "pl2", "lc1", "lc8", "pc1", "pc2", "apc" }.Select(id => "{\"id\":\"" + id + "\",\"c\":1}"));
		Play.Level(1, ",\"ach\":[" + taken + "]");
		Assert.True(Play.profile.GetAchievementById("aat").isComplete);
		Assert.Contains("Social.ReportProgress aat 100", Play.output.ToString());
	}

	[Fact]
	public void OnlyWinsWithNoClearCountTowardsPureLevels()
	{
		// A clear before the win keeps that win from counting as pure.
		Play.Level(1);
		Host.Find<Level>().OnClearButtonClick();
		Play.WinLevel1();
		Assert.Equal(0, Play.profile.pureLevelsCount);

		Play.Level(1);
		Play.WinLevel1();
		// A reset followed by a second clean win gives the two pure wins that the pl2 assertion
		// below expects.
		Game.instance.Reset();
		Host.Step(30);
		Play.WinLevel1();
		Assert.True(Play.profile.GetAchievementById("pl2").isComplete);
		Assert.Contains("Social.ReportProgress pl2 100", Play.output.ToString());
	}

	[Fact]
	public void PagesUnlockByStarsAndLevelColoursFollowThePageGradient()
	{
		// Levels 2 and 3 give page 1 two stars, too few to unlock page 2; winning level 1 adds a
		// third, which unlocks it.
		Play.Level(1, ",\"lvs\":[0,1,1,0,0,0,0,0]");
		Assert.Equal(2, Play.profile.GetPageStarsCount(1));
		Assert.False(Play.profile.IsPageUnlocked(2));
		Play.WinLevel1();
		Assert.True(Play.profile.IsPageUnlocked(2));

		Assert.Equal(new[] { "cyan", "blue", "blue", "cyan", "blue", "purple", "blue", "purple" }, Info.levels.Select(l => l.color));
		// Level 1 is cyan in the list, and the clear button takes that colour.
		Assert.Equal(Settings.GetColor("cyan"), Host.Find<Level>().clearButton.GetComponent<Image>().color);
	}

	[Fact]
	public void DebugBuildStartsWithEveryLevelCompleteAndItsWinButtonWins()
	{
		Play.Boot(null, true);
		Assert.All(Info.levels, l => Assert.True(Play.profile.IsLevelComplete(l.id)));

		// Play.At makes y grow upward, so on the 1080 by 1920 screen this presses at the
		// horizontal centre, 25 pixels below the top edge.
		Host.MouseDown(540, 1895);
		Host.MouseUp();
		Host.Step(60);
		Assert.True(Play.profile.demoCompleted);
	}
}
