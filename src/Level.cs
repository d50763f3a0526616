/*
 * Drives the in-level UI around a Game instance. Start creates the Game prefab and subscribes to
 * its win and tile events and to the language, color scheme and hint-count events. It may also
 * open the page help window. Button handlers toggle the hint and grid on Game.instance and count
 * Clear presses. On a win, the result is recorded in the profile, the button bars slide away, and
 * earned achievements are shown one at a time, each window's hide-complete event opening the next,
 * before the win window appears. The static instance is set in Awake and cleared in OnDestroy,
 * along with the event unsubscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.Events;

public class Level : MonoBehaviour
{
	public static Level instance;
	/// <summary>
	/// This flag is static, so it outlives a single level. After the menu button first leaves its
	/// start position, Update stops checking and never hides the More Game button again.
	/// </summary>
	public static bool isFirst = true;
    public GameObject uiCanvas;

	public GameObject topButtons;
	public GameObject bottomButtons;
	public GameObject mask;
	public GameObject clearButton;
	public GameObject largeClearButton;
	public GameObject useHintButton;
	public GameObject addHintButton;
	public GameObject gridButton;
	public GameObject menuButton;
	public Text clearLabel;
	public Text largeClearLabel;
	public Text hintLabel;
	public Text hintsCountLabel;
	public Text gridLabel;
	public Text levelTitle;
	public Text continueText;
	[HideInInspector]
	public Game game;
	/// <summary>
	/// playTime and score are written in OnGameWin. oldPlayTime and oldScore hold the profile's
	/// stored values, read before the new time is saved.
	/// </summary>
	[HideInInspector]
	public float playTime;
	[HideInInspector]
	public int score;
	[HideInInspector]
	public float oldPlayTime;
	[HideInInspector]
	public int oldScore;
	/// <summary>
	/// Set by either the hint or the grid button. It keeps Use Hint non-interactable until
	/// OnGameReset clears it.
	/// </summary>
	[HideInInspector]
	public bool hintUsed;

	private Transform topButtonsTransform;
	private Vector3 topButtonsHidePosition;
	private Vector3 topButtonsShowPosition;
	private Transform bottomButtonsTransform;
	private Vector3 bottomButtonsHidePosition;
	private Vector3 bottomButtonsShowPosition;
	[HideInInspector]
	public float continueAlpha = 1;
	/// <summary>
	/// Counts Clear presses for this Level object. A value of zero at win time counts the level as
	/// pure.
	/// </summary>
	private int clearsCount;
	private List<Achievement> currAchievs;
	private List<Achievement> winAchievs;
	private Tweener blinkTween;
	/// <summary>
	/// Gate that lets only one tip show at a time.
	/// </summary>
	private bool canShowTips = true;//提示
	public GameObject moreGameA;
	public Text tipsTxt;
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 提示
	/// </summary>
	/// <param name="content"></param>
	/// <param name="result"></param>
	public void ShowTips(string content, bool result)
	{
		// A call that arrives while a tip is visible is dropped, not queued.
		if (canShowTips)
		{
			canShowTips = false;
		}
		else
		{
			return;
		}
		StartCoroutine(ShowTipsC(content, result));
	}

	/// <summary>
	/// Red text for a failed result and green for a successful one. The tip's parent panel shows
	/// for one second of scaled time, then the gate reopens.
	/// </summary>
	IEnumerator ShowTipsC(string content, bool result)
	{
		if (!result)
		{
			tipsTxt.color = new Color(200f / 255f, 14f / 255f, 9f / 255f, 1);
		}
		else
		{
			tipsTxt.color = new Color(43f / 255f, 195f / 255f, 8f / 255f, 1);
		}
		tipsTxt.text = content;
		tipsTxt.transform.parent.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		tipsTxt.transform.parent.gameObject.SetActive(false);
		canShowTips = true;
	}

	// Use this for initialization
	void Start()
	{
		topButtonsTransform = topButtons.transform;
		topButtonsShowPosition = topButtonsTransform.localPosition;
		// The top bar's hidden position is 300 units above its starting position.
		topButtonsHidePosition = topButtonsShowPosition + new Vector3(0, 300, 0);
		// The bottom bar's show position is captured later, in HideButtons, after this 20-unit
		// shift.
		bottomButtons.transform.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, 20);
		bottomButtonsTransform = bottomButtons.transform;

		mask.SetActive(false);
		// Hides the continue text instantly by setting its canvas alpha to 0 with zero duration.
		continueText.CrossFadeAlpha(0, 0, true);

		clearButton.SetActive(true);
		largeClearButton.SetActive(false);

        GameObject pageHelpButton = Instantiate(Resources.Load<GameObject>("UI/Components/PageHelpButton"));
        pageHelpButton.name = "PageHelpButton";
        pageHelpButton.transform.SetParent(topButtonsTransform, false);

        GameObject statisticLine = Instantiate(Resources.Load<GameObject>("UI/Components/StatisticLine"));
        statisticLine.name = "StatisticLine";
		statisticLine.transform.SetParent(uiCanvas.transform, false);

		GameObject gameObj = Instantiate(Resources.Load<GameObject>("Game/Game"));
		gameObj.name = "Game";
		gameObj.transform.SetParent(transform, false);

		game = gameObj.GetComponent<Game>();
		game.OnWin += OnGameWin;
		game.OnTileDrawn += OnGameTileDrawn;
		game.OnWholeTileDrawn += OnWholeGameTileDrawn;

		// On screens narrower than 0.73 width per height (9:16 is 0.5625), the title moves up 55
		// units and the continue text moves down 55.
		if ((float)Screen.width / Screen.height < 0.73f)
		{
			levelTitle.transform.localPosition = new Vector3(levelTitle.transform.localPosition.x, levelTitle.transform.localPosition.y + 55, levelTitle.transform.localPosition.z);
			continueText.transform.localPosition = new Vector3(continueText.transform.localPosition.x, continueText.transform.localPosition.y - 55, continueText.transform.localPosition.z);
		}

		// Each handler runs once immediately so the UI starts in sync, then subscribes for later
		// changes.
		OnLanguageChange();
		Localizing.OnLanguageChange += OnLanguageChange;
		OnColorSchemeChange();
		Settings.OnColorSchemeChange += OnColorSchemeChange;

		OnHintsCountChange();
		ProfilesManager.currentProfile.OnHintsCountChange += OnHintsCountChange;

		int pageId = ProfilesManager.currentProfile.currentPageId;
		// On a first visit to a page, the help window shows once and is recorded as seen.
		if (!ProfilesManager.currentProfile.IsPageHelpShown(pageId))
		{
			//显示说明
			WindowsManager.ShowBackground(true);
			PageHelpWindow window = (PageHelpWindow)WindowsManager.ShowWindow(WindowType.PageHelpWindow);
			window.pageId = pageId;
			ProfilesManager.currentProfile.SetPageHelpShown(pageId);
		}
		else if (ProfilesManager.currentProfile.isContinuousPlaying && (ProfilesManager.currentProfile.currentLevelId - 1) % Settings.levelsOnPage == 0)
		{
			WindowsManager.ShowBackground(true);
			PageHelpWindow window = (PageHelpWindow)WindowsManager.ShowWindow(WindowType.PageHelpWindow);
			window.pageId = pageId;
		}
		// Cleared so the continuous-play help only shows on entry to a level.
		ProfilesManager.currentProfile.isContinuousPlaying = false;

		// Unsubscribed in OnDestroy, behind a null check, because Game.instance may already be
		// gone.
		Game.instance.OnReset += OnGameReset;

		if (BuildSetting.Instance.showMoreGame)
		{
			Invoke("InitMoreGameA", 0.3f);
		}
		// Update compares the menu button's position against this value.
		menuButtonStartPosition = menuButton.transform.position;

		clearButton.transform.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(0, 340, 0);
	}

	void InitMoreGameA()
	{
		moreGameA = Instantiate(Resources.Load<GameObject>("ui/MoreGameA"), menuButton.transform.parent, false);
		moreGameA.GetComponent<Button>().onClick.AddListener(() => {
			MonoSingletonBase<PlatformSetting>.Instance.MoreGame();
		});
	}

	void OnDestroy()
	{
		// Game.instance may be destroyed before this component, hence the null check.
		if (Game.instance != null)
		{
			Game.instance.OnReset -= OnGameReset;
		}

		Localizing.OnLanguageChange -= OnLanguageChange;
		Settings.OnColorSchemeChange -= OnColorSchemeChange;
		ProfilesManager.currentProfile.OnHintsCountChange -= OnHintsCountChange;
		instance = null;
	}

	// Update is called once per frame

	
	private Vector3 menuButtonStartPosition;
	void Update()
	{
		// Escape only acts when no window is on screen. On a finished level it advances the
		// achievement and win sequence just as a mask tap does; otherwise it opens the pause
		// window.
		if (Input.GetKeyDown(KeyCode.Escape) && WindowsManager.completelyHidden)
		{
			if (game.complete)
			{
				OnMaskClick();
			}
			else
			{
				SoundManager.PlaySoundFX(SoundFX.Tap);
				WindowsManager.ShowWindow(WindowType.PauseWindow);
			}
		}
		if (menuButton.transform.position != menuButtonStartPosition && isFirst)
		{
			if (moreGameA != null)
			{
				moreGameA.SetActive(false);
			}
			isFirst = false;
		}
	}

	/// <summary>
	/// When language was changed
	/// </summary>
	void OnLanguageChange()
	{
		clearLabel.text = Strings.Get("Clear");
		largeClearLabel.text = Strings.Get("Clear");
		hintLabel.text = Strings.Get("Hint");
		gridLabel.text = Strings.Get("Grid");
		// The LevelTitle string receives the current level id as its {0} argument.
		levelTitle.text = string.Format(Strings.Get("LevelTitle"), ProfilesManager.currentProfile.currentLevelId);
		continueText.text = Strings.Get("PressToContinue");
	}

	void OnColorSchemeChange()
	{
		LevelInfo levelInfo = ProfilesManager.currentProfile.currentLevelInfo;
		// The clear buttons use the level color computed in LevelInfo.CalcColor.
		clearButton.GetComponent<Image>().color = Settings.GetColor(levelInfo.color);
		largeClearButton.GetComponent<Image>().color = Settings.GetColor(levelInfo.color);
		UpdateHintButtons();
		hintsCountLabel.color = Settings.textColor;
		menuButton.GetComponent<Image>().color = Settings.buttonColor;
		levelTitle.color = Settings.textColor;
		continueText.color = Settings.textColor;
	}

	/// <summary>
	/// The parameter is optional so this can be called directly as well as from the profile event.
	/// Use Hint stays disabled once a hint or the grid was used, until the level restarts.
	/// </summary>
	void OnHintsCountChange(Profile profile = null)
	{
		// Exactly one of Use Hint and Add Hint is visible, depending on whether any hints remain.
		bool hintsAvailable = ProfilesManager.currentProfile.availableHints > 0;
		useHintButton.SetActive(hintsAvailable);
		addHintButton.SetActive(!hintsAvailable);
		useHintButton.GetComponent<Button>().interactable = !hintUsed;

		hintsCountLabel.text = string.Empty;
	}

	void UpdateHintButtons()
	{
		Color color = Settings.buttonColor;
		// The selected color marks whichever of the hint and grid toggles is currently on.
		if (Game.instance.hintShown)
			color = Settings.selectedButtonColor;
		useHintButton.GetComponent<Image>().color = color;
		addHintButton.GetComponent<Image>().color = color;
		hintLabel.color = color;

		color = Settings.buttonColor;
		if (Game.instance.gridShown)
			color = Settings.selectedButtonColor;
		gridButton.GetComponent<Image>().color = color;
		gridLabel.color = color;
	}

	void OnGameReset()
	{
		// Restarting the level re-enables the Use Hint button.
		hintUsed = false;
		OnHintsCountChange();
		UpdateHintButtons();
	}

	public void OnClearButtonClick()
	{
        Game.instance.isClear = true;

        SoundManager.PlaySoundFX(SoundFX.Tap);
		game.Clear();

		// An external PlayerPrefs flag, ResetClearCount set to 1, zeroes the clear count once and
		// is then deleted.
		if (PlayerPrefs.GetInt("ResetClearCount", 0).Equals(1))
		{
			clearsCount = 0;
			PlayerPrefs.DeleteKey("ResetClearCount");
		}
			
		clearsCount++;
		// Any clear resets the profile's run of pure levels to 0.
		ProfilesManager.currentProfile.pureLevelsCount = 0;
		// Only the exact counts 3 and 5 trigger anything. The third clear turns the grid on
		// through the grid handler, which also sets hintUsed. The fifth clear opens a panel whose
		// Yes button requests a rewarded video; on success the panel is destroyed and
		// game.isVideoSkin is set, and on failure the panel stays.
		if (clearsCount == 3 && !Game.instance.gridShown)
		{
			OnUseGridButtonClick();
		}
		else if (clearsCount == 5)
		{//clear
			//提示视频
			GameObject perfectPanel= Instantiate(Resources.Load<GameObject>("PerfectSkinPanel"), uiCanvas.transform, false);
			perfectPanel.transform.Find("Bg/Yes").GetComponent<Button>().onClick.AddListener(() =>
			{
				MonoSingletonBase<ADInterface>.Instance.SendADVideoEvent(ADType.RewardVideoAD, ADSpot.PerfectSkip, result =>
				{
					if (!result)
					{
						return;
					}
					Destroy(perfectPanel);
					game.isVideoSkin = true;
				});
			});
		}
	}

	public void OnUseHintButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		// hintUsed is set even when this click hides a shown hint.
		hintUsed = true;
		if (Game.instance.hintShown)
		{
			Game.instance.HideHint();
		}
		else
		{
			Game.instance.ShowHint();
		}

		// The add-hints message appears only once per profile, when the hint count is zero.
		if (ProfilesManager.currentProfile.availableHints == 0 && !ProfilesManager.currentProfile.addHintsShown)
		{
			ProfilesManager.currentProfile.addHintsShown = true;
			MessageWindow window = (MessageWindow)WindowsManager.ShowWindow(WindowType.MessageWindow);
			window.message.text = string.Format(Strings.Get("AddHintsMessage"), Strings.Get("Hint"));
			window.OnButtonClick += OnMessageWindowButtonClick;
		}
		UpdateHintButtons();
	}

	public void OnAddHintButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
	}

	void OnMessageWindowButtonClick(Window window, WindowButtonType buttonType = WindowButtonType.Ok)
	{
		// Unsubscribes before closing so the handler does not stay attached to the window.
		window.OnButtonClick -= OnMessageWindowButtonClick;
		window.Close();
	}

	public void OnUseGridButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		hintUsed = true;
		if (Game.instance.gridShown)
		{
			Game.instance.HideGrid();
		}
		else
		{
			Game.instance.ShowGrid();
		}
		UpdateHintButtons();
	}

	public void OnMenuButtonClick()
	{
		SoundManager.PlaySoundFX(SoundFX.Tap);
		WindowsManager.ShowWindow(WindowType.PauseWindow);
	}

	void OnGameWin()
	{
		ProfilesManager.currentProfile.SetLevelComplete(ProfilesManager.currentProfile.currentLevelInfo.id);

		// These reads come after SetLevelComplete but before SetLevelTime, so they return the
		// values stored before this win.
		oldScore = ProfilesManager.currentProfile.GetLevelScore(ProfilesManager.currentProfile.currentLevelInfo.id);
		oldPlayTime = ProfilesManager.currentProfile.GetLevelTime(ProfilesManager.currentProfile.currentLevelInfo.id);

		playTime = game.finishTime - game.startTime;
		score = ProfilesManager.currentProfile.GetScoreByTime(playTime);
		ProfilesManager.currentProfile.SetLevelTime(ProfilesManager.currentProfile.currentLevelInfo.id, playTime);
		// The raw time is saved; the displayed time is rounded to tenths and capped at 60. For
		// example, 12.34 becomes 12.3, and 73.46 becomes 73.5 and is then capped to 60.
		playTime = Mathf.Round(playTime * 10) / 10;
		if (playTime > 60)
			playTime = 60;

		if (clearsCount == 0)
		{
			ProfilesManager.currentProfile.pureLevelsCount++;
		}
		ProfilesManager.currentProfile.levelsToAds++;
		ProfilesManager.currentProfile.levelsToReview++;
		winAchievs = ProfilesManager.currentProfile.CheckAchievements();

		HideButtons();
		mask.SetActive(true);
		continueText.CrossFadeAlpha(1, 0.4f, true);
		// Called immediately so the first achievement, or the win window, opens without waiting
		// for a tap.
		OnMaskClick();
	}

	public void OnMaskClick()
	{
		ShowNextWinAchiv();
	}

	void ShowNextWinAchiv()
	{
		// Works through winAchievs as a queue. It shows the first entry, removes it, and its
		// hide-complete event calls back here. Once the list is empty, the bars return, the mask
		// closes, the continue text fades, and the win window opens.
		if (winAchievs.Count > 0)
		{
			AchievWindow window = (AchievWindow)WindowsManager.ShowWindow(WindowType.AchievWindow);
			window.achievement = winAchievs[0];
			window.OnHideComplete += OnWinAchivHideComplete;
			winAchievs.RemoveAt(0);
		}
		else
		{
			ShowButtons();
			mask.SetActive(false);
			continueText.CrossFadeAlpha(0, 0.2f, true);
			WindowsManager.ShowWindow(WindowType.WinWindow);
		}
	}

	void OnWinAchivHideComplete(Window window)
	{
		window.OnHideComplete -= OnWinAchivHideComplete;
		ShowNextWinAchiv();
	}

	void OnGameTileDrawn(int tilesCount)
	{
		// The achievement is looked up by kind and tile count, then marked complete and saved
		// before its window shows.
		Achievement achTd = ProfilesManager.currentProfile.GetAchievement(AchievementKind.TileDrawn, tilesCount);
		if (achTd != null && !achTd.isComplete)
		{
			achTd.isComplete = true;
			ProfilesManager.currentProfile.SaveData();
			currAchievs = new List<Achievement>();
			currAchievs.Add(achTd);

			// Rechecked here because this completion may be the one that completes the
			// all-achievements award.
			Achievement achAll = ProfilesManager.currentProfile.GetAchievement(AchievementKind.AllAchievsTaken, 0);
			if (achAll != null && !achAll.isComplete)
			{
				achAll.Check();
				if (achAll.isComplete)
					currAchievs.Add(achAll);
			}

			// Works through currAchievs one window at a time, chained through
			// OnCurrAchivHideComplete.
			ShowNextCurrAchiv();
		}
	}

	void OnWholeGameTileDrawn()
	{
		Achievement achWhole = ProfilesManager.currentProfile.GetAchievement(AchievementKind.WholeTileDrawn, 0);
		if (achWhole != null && !achWhole.isComplete)
		{
			achWhole.isComplete = true;
			ProfilesManager.currentProfile.SaveData();
			currAchievs = new List<Achievement>();
			currAchievs.Add(achWhole);

			Achievement achAll = ProfilesManager.currentProfile.GetAchievement(AchievementKind.AllAchievsTaken, 0);
			if (achAll != null && !achAll.isComplete)
			{
				achAll.Check();
				if (achAll.isComplete)
					currAchievs.Add(achAll);
			}

			ShowNextCurrAchiv();
		}
	}
	void ShowNextCurrAchiv()
	{
		if (currAchievs.Count > 0)
		{
			AchievWindow window = (AchievWindow)WindowsManager.ShowWindow(WindowType.AchievWindow);
			window.achievement = currAchievs[0];
			window.OnHideComplete += OnCurrAchivHideComplete;
			currAchievs.RemoveAt(0);
		}
	}

	void OnCurrAchivHideComplete(Window window)
	{
		window.OnHideComplete -= OnCurrAchivHideComplete;
		ShowNextCurrAchiv();
	}

	#region blink animations for continue text

	/// <summary>
	/// Slides both bars back over 0.2 seconds. Time-scale-independent updates keep the slide moving
	/// while the game is paused. The top tween's completion stops the blink.
	/// </summary>
	void ShowButtons()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", topButtonsShowPosition);
		parms.Ease(EaseType.EaseOutCubic);
		parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		parms.OnComplete(ShowButtonsComplete);
		HOTween.To(topButtonsTransform, 0.2f, parms);

		parms = new TweenParms();
		parms.Prop("localPosition", bottomButtonsShowPosition);
		parms.Ease(EaseType.EaseOutCubic);
		parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(bottomButtonsTransform, 0.2f, parms);
	}

	void ShowButtonsComplete()
	{
		StopBlink();
	}

	void HideButtons()
	{
		// The bottom bar's show position is taken at hide time, and its hidden position is 580
		// units below it.
		bottomButtonsShowPosition = bottomButtonsTransform.localPosition;
		bottomButtonsHidePosition = bottomButtonsShowPosition + new Vector3(0, -580, 0);

		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", topButtonsHidePosition);
		parms.Ease(EaseType.EaseInCubic);
		parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		parms.OnComplete(HideButtonsComplete);
		HOTween.To(topButtonsTransform, 0.2f, parms);

		parms = new TweenParms();
		parms.Prop("localPosition", bottomButtonsHidePosition);
		parms.Ease(EaseType.EaseInCubic);
		parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(bottomButtonsTransform, 0.2f, parms);
	}

	void HideButtonsComplete()
	{
		// The continue text starts blinking 4 seconds after the bars are hidden.
		StartBlink(4.0f);
	}

	/// <summary>
	/// Blink loop: this method fades continueAlpha from 1 to 0 over one second, BlinkIn brings it
	/// back to 1, and BlinkOut restarts the cycle with no delay. The loop runs until StopBlink.
	/// These tweens use HOTween's default update type, unlike the button tweens.
	/// </summary>
	void StartBlink(float delay = 0)
	{
		TweenParms parms = new TweenParms();
		parms.Prop("continueAlpha", 0f);
		parms.Ease(EaseType.EaseInCubic);
		parms.Delay(delay);
		parms.OnUpdate(BlinkUpdate);
		parms.OnComplete(BlinkIn);
		blinkTween = HOTween.To(this, 1f, parms);
	}

	void BlinkIn()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("continueAlpha", 1f);
		parms.Ease(EaseType.EaseOutCubic);
		parms.OnUpdate(BlinkUpdate);
		parms.OnComplete(BlinkOut);
		blinkTween = HOTween.To(this, 1f, parms);
	}

	void BlinkOut()
	{
		StartBlink();
	}

	void BlinkUpdate()
	{
		// Applies continueAlpha to the text's color alpha, which is separate from the canvas alpha
		// set by CrossFadeAlpha.
		Color color = Settings.textColor;
		color.a = continueAlpha;
		continueText.color = color;
	}

	void StopBlink()
	{
		// Kills the running tween, then restores full alpha so the text is not left half faded.
		if (blinkTween != null)
			HOTween.Kill(blinkTween);
		blinkTween = null;
		continueAlpha = 1;
		BlinkUpdate();
	}
	#endregion
}
