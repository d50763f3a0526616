/*
 * Drives the level screen and its windows: the win sequence, clears and the reward panel, stroke
 * achievements, pause, exit and GDPR windows, colour schemes, language and the more-games button.
 * Buttons are pressed by calling their handlers or invoking onClick, and most presses are followed
 * by a Host.Step before the result is checked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level screen and its windows.
/// </summary>
public class WindowsTests
{
	/// <summary>
	/// Raises the background's click listeners directly, as a tap on it would, then lets one frame
	/// pass.
	/// </summary>
	private static void TapBackground()
	{
		Host.FindPath("Background(Clone)").GetComponent<Button>().onClick.Invoke();
		Host.Step(1);
	}

	[Fact]
	public void AWinShowsEachNewAchievementInTurnThenTheWinWindowWhoseNextOpensTheNextPageWithItsHelp()
	{
		// Every level but level 4 is already complete, so winning it finishes page 1 and all eight
		// levels at once.
		Play.Level(4, ",\"lvs\":[1,1,1,0,1,1,1,1]");
		Level level = Host.Find<Level>();
		Vector3 shown = level.topButtons.transform.localPosition;
		// Two quarter arcs of radius 0.7, each centred on a corner of its tile, draw tiles 0 and 3
		// of level 4.
		Play.Arc(0, 1, 1, 0.7f, 180, 270);
		Play.Arc(3, 0, 0, 0.7f, 0, 90);
		Host.Step(90);
		// While the win plays out, the top buttons sit 300 units higher, and they return once the
		// windows are dismissed and 30 frames pass.
		Assert.Equal(shown.y + 300, level.topButtons.transform.localPosition.y);
		// The three new achievements appear one window at a time, each after the previous one is
		// dismissed.
		foreach (string name in new[] { "完成8关", "完成第1页", "完成所有页" })
		{
			Assert.Equal(name, Host.Find<AchievWindow>().nameLabel.text);
			Host.Find<AchievWindow>().OnOkButtonClick();
			Host.Step(1);
		}
		Host.Step(30);

		Assert.Equal(shown, level.topButtons.transform.localPosition);
		WinWindow win = Host.Find<WinWindow>();
		// The time is shown with one decimal, so a play time of 12.34 s reads 时间：12.3秒.
		Assert.Equal(string.Format("时间：{0:0.0}秒", level.playTime), win.timeLabel.text);
		Assert.Equal("得分：" + level.score, win.scoreLabel.text);
		win.OnNextButtonClick();
		Host.Step(2);
		Assert.Equal("第5关", Host.Find<Level>().levelTitle.text);
		// Level 5 opens on page 2, so that page's help is shown.
		Assert.Equal(2, Host.Find<PageHelpWindow>().pageId);
	}

	[Fact]
	public void ClearsTurnTheGridOnAtTheThirdAndOfferARewardVideoAtTheFifth()
	{
		Play.Level(1);
		Level level = Host.Find<Level>();
		level.OnClearButtonClick();
		level.OnClearButtonClick();
		Assert.False(Game.instance.gridShown);
		// The third clear turns the grid on, and the fifth brings up the reward panel.
		level.OnClearButtonClick();
		Assert.True(Game.instance.gridShown);
		level.OnClearButtonClick();
		level.OnClearButtonClick();

		Button yes = Host.FindPath("PerfectSkinPanel(Clone)/Bg/Yes").GetComponent<Button>();
		yes.onClick.Invoke();
		Host.Step(30);
		Assert.Contains("no reward", Play.output.ToString());
		Assert.NotNull(Host.FindPath("PerfectSkinPanel(Clone)"));
		Assert.False(Game.instance.complete);

		// Once the ad reports a reward, the same Yes closes the panel and prints the sound Open
		// line that a win prints in DrawingTests.
		MonoSingletonBase<ADInterface>.Instance.reward = true;
		yes.onClick.Invoke();
		Host.Step(30);
		Assert.Null(Host.FindPath("PerfectSkinPanel(Clone)"));
		Assert.Contains("sound Open", Play.output.ToString());
	}

	[Fact]
	public void DrawingSeveralTilesInOneReleaseOrAWholeTileTakesThoseAchievements()
	{
		Play.Level(1);
		// One stroke from tile 0 into tile 1 draws two tiles before release; the achievement is
		// taken at release and its window appears a frame later.
		Play.Stroke(new List<Vector2> { Play.At(0, 0.1f, 0.1f), Play.At(0, 0.5f, 0.5f), Play.At(0, 1, 1), Play.At(1, 0.5f, 0.5f), Play.At(1, 0.9f, 0.1f) });
		Assert.True(Play.profile.GetAchievementById("td2").isComplete);
		Host.Step(1);
		Assert.Equal("一笔画好2格", Host.Find<AchievWindow>().nameLabel.text);

		Play.Level(1);
		List<Vector2> scribble = new List<Vector2>();
		// Thirteen zigzag rows 0.08 apart, from v 0.02 to 0.98, cover tile 0 edge to edge, and the
		// 60-frame hold gives the tile time to take all 26 points.
		for (int row = 0; row < 13; row++)
		{
			scribble.Add(Play.At(0, row % 2 == 0 ? 0.02f : 0.98f, 0.02f + 0.08f * row));
			scribble.Add(Play.At(0, row % 2 == 0 ? 0.98f : 0.02f, 0.02f + 0.08f * row));
		}
		Play.Stroke(scribble, 60);
		Assert.True(Play.profile.GetAchievementById("wtd").isComplete);
		Host.Step(1);
		Assert.Equal("涂满整格", Host.Find<AchievWindow>().nameLabel.text);
	}

	[Fact]
	public void EscapeOrTheMenuButtonPausesAndAfterAWinEscapeContinues()
	{
		Play.Level(1);
		Host.PressKey(KeyCode.Escape);
		Host.Find<PauseWindow>().OnContinueButtonClick();
		Host.Step(1);
		Assert.True(WindowsManager.completelyHidden);
		Host.Find<Level>().OnMenuButtonClick();
		Host.Step(1);
		Assert.NotNull(Host.Find<PauseWindow>());
		Host.Find<PauseWindow>().OnContinueButtonClick();

		Play.WinLevel1();
		Host.Find<AchievWindow>().OnOkButtonClick();
		Host.Step(1);
		// Tapping the background after the win hides the win window, and Escape then brings it
		// back instead of pausing.
		TapBackground();
		Assert.Null(Host.Find<WinWindow>());
		Host.PressKey(KeyCode.Escape);
		Assert.NotNull(Host.Find<WinWindow>());
		Assert.Null(Host.Find<PauseWindow>());
	}

	[Fact]
	public void ExitWindowNoClosesItAndYesQuitsInTheCurrentLanguage()
	{
		Play.Level(1);
		// The language is switched after the level opens, and the window shown afterwards uses it.
		Localizing.language = LanguageType.EN;
		WindowsManager.ShowWindow(WindowType.ExitWindow);
		Host.Step(1);
		Assert.Equal("Do you really want to quit?", Host.Find<ExitWindow>().message.text);
		Assert.Equal("Yes", Host.Find<ExitWindow>().yesLabel.text);
		Host.Find<ExitWindow>().OnNoButtonClick();
		Host.Step(1);
		Assert.True(WindowsManager.completelyHidden);

		WindowsManager.ShowWindow(WindowType.ExitWindow);
		Host.Step(1);
		Host.Find<ExitWindow>().OnYesButtonClick();
		// Quitting is recorded by the host and printed to the captured output.
		Assert.True(Host.quit);
		Assert.Contains("Application.Quit", Play.output.ToString());
	}

	[Fact]
	public void GdprWindowAnswersAndClosesByItsButtonOrBackgroundOnlyFromSettings()
	{
		Play.Level(1);
		bool answered = false;
		GDPRWindow window = (GDPRWindow)WindowsManager.ShowWindow(WindowType.GDPRWindow);
		window.OnYes = () => answered = true;
		Host.Step(1);
		// Opened from play, the window has no close button, and a background tap leaves it open.
		Assert.False(window.closeButton.activeSelf);
		TapBackground();
		Assert.False(WindowsManager.completelyHidden);
		window.OnYesButtonClick();
		Host.Step(1);
		Assert.True(answered);
		Assert.True(WindowsManager.completelyHidden);

		window = (GDPRWindow)WindowsManager.ShowWindow(WindowType.GDPRWindow);
		// Set before the window's first frame, so the close button shows and a background tap
		// closes the window.
		window.openFromSettings = true;
		Host.Step(1);
		Assert.True(window.closeButton.activeSelf);
		TapBackground();
		Assert.True(WindowsManager.completelyHidden);
	}

	[Fact]
	public void DarkSchemeRecoloursTheFieldTilesButtonsAndOpenWindowsAtOnce()
	{
		Play.Level(1);
		WindowsManager.ShowWindow(WindowType.PauseWindow);
		Host.Step(1);
		// No frame is stepped after the scheme change, so every assertion below checks an
		// immediate recolour.
		Settings.colorScheme = ColorScheme.Dark;

		Assert.Equal(Settings.backColor, Game.instance.gameCamera.backgroundColor);
		Assert.Equal(Settings.fieldColor, Game.instance.back.GetComponent<SpriteRenderer>().color);
		Assert.Equal(Settings.gridColor.ToString(), Game.instance.frame.transform.Find("FrameLineH1").GetComponent<SpriteRenderer>().color.ToString());
		Assert.Equal(Settings.frameColor, Game.instance.frame.transform.Find("FrameSideLineH0").GetComponent<SpriteRenderer>().color);
		Assert.Equal(Settings.GetColor("cyan"), Game.instance.tiles[2].GetComponent<SpriteRenderer>().color);
		Assert.Equal(Settings.GetColor("cyan"), Host.Find<Level>().clearButton.GetComponent<Image>().color);
		Assert.Equal(Settings.backColor, Host.Find<PauseWindow>().GetComponent<Image>().color);
	}

	[Fact]
	public void LanguageChangesTheLevelTexts()
	{
		Play.Level(1);
		// No frame is stepped, so the texts must follow the language change at once.
		Localizing.language = LanguageType.EN;
		Level level = Host.Find<Level>();
		Assert.Equal("Level 1", level.levelTitle.text);
		Assert.Equal("Clear", level.clearLabel.text);
		Assert.Equal("Hint", level.hintLabel.text);
		Assert.Equal("Grid", level.gridLabel.text);
		Assert.Equal("Tap to continue", level.continueText.text);
	}

	[Fact]
	public void MoreGamesButtonAppearsAndAsksThePlatform()
	{
		Play.Level(1);
		// The platform call is seen only as a line in the captured console output.
		Host.FindPath("MoreGameA(Clone)").GetComponent<Button>().onClick.Invoke();
		Assert.Contains("PlatformSetting.MoreGame", Play.output.ToString());
	}
}
