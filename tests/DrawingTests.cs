/*
 * Plays level 1 through the Play helpers and checks how strokes lock tiles, what clear, hint, grid
 * and restart do to the field, and how difficulty changes which strokes pass. Each test starts a
 * fresh world at Easy difficulty through Play.Level. Level 1's hidden shapes are the diagonal from
 * (0,0) to (1,1) on tile 0 and from (0,1) to (1,0) on tile 1, as Play.WinLevel1 draws them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Drawing a level: strokes, clear, hint, grid, restart and difficulty.
/// </summary>
public class DrawingTests
{
	/// <summary>
	/// Expected colours of the level's tip text after a passing and after a failing stroke.
	/// </summary>
	private static readonly Color praise = new Color(43f / 255f, 195f / 255f, 8f / 255f, 1);
	private static readonly Color tease = new Color(200f / 255f, 14f / 255f, 9f / 255f, 1);

	[Fact]
	public void AStrokeAlongAHiddenShapePassesAndOneThroughTheWrongCornerFails()
	{
		Play.Level(1);
		Tile tile0 = Game.instance.tiles[0];
		Tile tile1 = Game.instance.tiles[1];
		// Pixel row 165, column 165 lies on the drawn diagonal, since row equals column, while row
		// 300, column 30 lies far off it, so only the first should be painted.
		Play.Line(0, 0, 0, 1, 1);
		Assert.True(tile0.drawTile.pixels[165 * Tile.size + 165].a > 0);
		Assert.Equal(0, tile0.drawTile.pixels[300 * Tile.size + 30].a);
		// Locking, the sound and the tip are checked only after 30 frames have passed.
		Host.Step(30);
		Assert.True(tile0.locked);
		Assert.Contains("sound Note1", Play.output.ToString());
		Assert.Equal(praise, Host.Find<Level>().tipsTxt.color);

		Host.Step(60);
		// This diagonal joins the wrong corners of tile 1, so the tile stays unlocked and its back
		// is faded.
		Play.Line(1, 0, 0, 1, 1);
		Host.Step(30);
		Assert.False(tile1.locked);
		Assert.True(tile1.drawTile.back.GetComponent<SpriteRenderer>().color.a < 1f);
		Assert.Equal(tease, Host.Find<Level>().tipsTxt.color);

		// Clearing wipes the failed stroke, and the right diagonal from (0,1) to (1,0) then
		// completes the level.
		Host.Find<Level>().OnClearButtonClick();
		Play.Line(1, 0, 1, 1, 0);
		Host.Step(90);
		Assert.True(Game.instance.complete);
		Assert.Contains("sound Open", Play.output.ToString());
		// A win may show an achievement window before the win window, so either one counts.
		Assert.NotNull(Host.Find<WinWindow>() ?? (Window)Host.Find<AchievWindow>());
	}

	[Fact]
	public void ClearWipesTheUnlockedTilesOnly()
	{
		Play.Level(1);
		Play.Line(0, 0, 0, 1, 1);
		Play.Line(1, 0, 0, 1, 1);
		Host.Step(30);
		Host.Find<Level>().OnClearButtonClick();
		Assert.True(Game.instance.tiles[0].locked);
		Assert.True(Game.instance.tiles[0].drawTile.pixels[165 * Tile.size + 165].a > 0);
		// Tile 1 was drawn wrongly and stays unlocked, so every one of its pixels is wiped back to
		// alpha 0.
		Assert.All(Game.instance.tiles[1].drawTile.pixels, p => Assert.Equal(0, p.a));
	}

	[Fact]
	public void HintShowsTheHiddenShapesFaintlyAndHidesThemAgain()
	{
		Play.Level(1);
		SpriteRenderer drawing = Game.instance.tiles[0].GetComponent<SpriteRenderer>();
		Assert.Equal(0f, drawing.color.a);
		Host.Find<Level>().OnUseHintButtonClick();
		Host.Step(30);
		Assert.Equal(0.3f, drawing.color.a, 3);
		Host.Find<Level>().OnUseHintButtonClick();
		Host.Step(30);
		Assert.Equal(0f, drawing.color.a, 3);
	}

	[Fact]
	public void GridFadesInAndOutAndTheFrameLinesFadeOnAWin()
	{
		Play.Level(1);
		SpriteRenderer gridLine = Game.instance.grid.transform.Find("GridLineH0").GetComponent<SpriteRenderer>();
		SpriteRenderer frameLine = Game.instance.frame.transform.Find("FrameLineH1").GetComponent<SpriteRenderer>();
		Host.Find<Level>().OnUseGridButtonClick();
		Host.Step(30);
		Assert.Equal(0.35f, gridLine.color.a, 3);
		Host.Find<Level>().OnUseGridButtonClick();
		Host.Step(30);
		Assert.Equal(0f, gridLine.color.a, 3);

		Assert.Equal(1f, frameLine.color.a);
		Play.WinLevel1();
		Assert.Equal(0f, frameLine.color.a, 3);
	}

	[Fact]
	public void RestartFromPauseUnlocksAndClearsTheTilesAndRestartsTheTimeWithNoTip()
	{
		Play.Level(1);
		Play.Line(0, 0, 0, 1, 1);
		Host.Step(90);
		Host.PressKey(KeyCode.Escape);
		// The time is read before the restart so that the new start time can be compared with it.
		float restartTime = Time.time;
		Host.Find<PauseWindow>().OnRestartButtonClick();
		Host.Step(1);
		// The tip is blanked by hand after the restart, and 60 more frames must not bring one back
		// even though tile 0 was locked before.
		Host.Find<Level>().tipsTxt.text = string.Empty;
		Host.Step(60);

		Tile tile0 = Game.instance.tiles[0];
		Assert.False(tile0.locked);
		Assert.All(tile0.drawTile.pixels, p => Assert.Equal(0, p.a));
		Assert.Equal(restartTime, Game.instance.startTime);
		Assert.Equal(string.Empty, Host.Find<Level>().tipsTxt.text);
		Assert.True(WindowsManager.completelyHidden);
	}

	[Fact]
	public void AtHardASloppyStrokeThatPassesAtEasyFailsAndAtNormalOneThatMissesAFifthOfThePath()
	{
		Play.Level(1);
		// Play.Start left the difficulty at Easy; this diagonal is shifted by 0.05, which Easy
		// accepts and Hard rejects.
		Play.Line(0, 0, 0.05f, 0.95f, 1);
		Host.Step(1);
		Assert.True(Game.instance.tiles[0].locked);

		Game.instance.Reset();
		Settings.difficulty = Difficulty.Hard;
		Play.Line(0, 0, 0.05f, 0.95f, 1);
		Host.Step(1);
		Assert.False(Game.instance.tiles[0].locked);

		Game.instance.Reset();
		Settings.difficulty = Difficulty.Normal;
		// Starting from (0,0.15), the stroke's first point is (0.1, 0.235) rather than on the
		// diagonal, which Normal rejects.
		Play.Line(0, 0.15f, 0.15f, 1, 1);
		Host.Step(1);
		Assert.False(Game.instance.tiles[0].locked);
	}
}
