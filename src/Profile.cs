/*
 * Keeps one player's progress and saves it as a single JSON string in PlayerPrefs: help-page
 * flags, per-level completion and best times, achievements, hints and several prompt flags. Load
 * first calls Init so every list is sized from the Info tables, then lays the stored values over
 * those defaults. It rebuilds the star count from completed levels and the score from stored
 * times, since neither is saved itself. Setters for saved fields call SaveData when the value
 * changes, and the star, score and hint setters also raise their events. Level and page ids start
 * at 1 and map to list index id - 1.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Profile
{			
	private const string PREFIX = "Profile";
	private const string DATA_VAR_NAME = "Data";

	/// <summary>
	/// One flag per page, indexed by page id - 1 and sized from Info.pages in Init.
	/// </summary>
	public List<bool> pagesHelpShown;
	/// <summary>
	/// One flag per level, indexed by level id - 1; the count of true entries is the star count.
	/// </summary>
	public List<bool> levelsComplete;
	/// <summary>
	/// Best time per level in seconds, rounded to tenths; 0 means no time recorded.
	/// </summary>
	public List<float> levelsTime;
	public List<Achievement> achievements;

	private bool mDemoCompleted;
	private int mScore;
	private int mUsedHintsCount;
	private bool mAddHintsShown;
	private bool mDifficultyReduceShown;
	private bool mDifficultyIncreaseShown;
	private int mPureLevelsCount;
	private int mLevelsToAds;
	private int mLevelsToReview;
	private bool mReviewShown;
	private bool mReviewNeverShowAgain;

	public bool isContinuousPlaying;

	#region Events
	public event ProfileEventHandler OnStarsCountChange;
	public event ProfileEventHandler OnScoreChange;
	public event ProfileEventHandler OnHintsCountChange;
	#endregion

	#region Properties
	public bool demoCompleted
	{
		get { return mDemoCompleted; }
		set
		{
			if (mDemoCompleted != value)
			{
				mDemoCompleted = value;
				SaveData();
			}
		}
	}
	
	private int mStarsCount = 1;
	public int starsCount
	{
		get { return mStarsCount; }
		private set
		{
			if (mStarsCount != value)
			{
				mStarsCount = value;

				if (OnStarsCountChange != null)
					OnStarsCountChange.Invoke(this);
			}
		}
	}
	
	public int score
	{
		get { return mScore; }
		private set
		{
			if (mScore != value)
			{
				mScore = value;
				
				SocialManager.ReportScore();

				if (OnScoreChange != null)
					OnScoreChange.Invoke(this);
			}
		}
	}
	
	private int mHintsCount = Settings.initHintsCount;
	public int hintsCount
	{
		get { return mHintsCount; }
		set
		{
			if (mHintsCount != value)
			{
				mHintsCount = value;
				SaveData();

				if (OnHintsCountChange != null)
					OnHintsCountChange.Invoke(this);
			}
		}
	}
	
	public int usedHintsCount
	{
		get { return mUsedHintsCount; }
		set
		{
			if (mUsedHintsCount != value)
			{
				mUsedHintsCount = value;
				SaveData();

				if (OnHintsCountChange != null)
					OnHintsCountChange.Invoke(this);
			}
		}
	}
	
	public int availableHints
	{
		get
		{
			return 1;
		}
	}
	
	public bool addHintsShown
	{
		get { return mAddHintsShown; }
		set
		{
			if (mAddHintsShown != value)
			{
				mAddHintsShown = value;
				SaveData();
			}
		}
	}
	
	public int currentPageId = 1;
	public PageInfo currentPageInfo
	{
		get { return Info.GetPageById(currentPageId); }
	}

	private int mCurrentLevelId = 1;
	public int currentLevelId
	{
		get { return mCurrentLevelId; }
		set
		{
			if (mCurrentLevelId != value)
			{
				mCurrentLevelId = value;

				// Each page holds Settings.levelsOnPage consecutive levels: with 12 per page,
				// level 12 gives 11/12+1 = 1 and level 13 gives 12/12+1 = 2.
				currentPageId = (mCurrentLevelId - 1) / Settings.levelsOnPage + 1;
				
				SaveData();
			}
		}
	}
	
	public LevelInfo currentLevelInfo
	{
		get { return Info.GetLevelById(currentLevelId); }
	}

	public int nextLevelId
	{
		get
		{
			// After the last level the index wraps to 0. If the current level is not in
			// Info.levels, IndexOf gives -1, so the result is the first level.
			var index = Info.levels.IndexOf(Info.GetLevelById(currentLevelId));
			index++;
			if (index == Info.levels.Count)
				index = 0;

			return Info.levels[index].id;
		}
	}
	
	public bool difficultyReduceShown
	{
		get { return mDifficultyReduceShown; }
		set
		{
			if (mDifficultyReduceShown != value)
			{
				mDifficultyReduceShown = value;
				SaveData();
			}
		}
	}
	
	public bool difficultyIncreaseShown
	{
		get { return mDifficultyIncreaseShown; }
		set
		{
			if (mDifficultyIncreaseShown != value)
			{
				mDifficultyIncreaseShown = value;
				SaveData();
			}
		}
	}
	
	public int pureLevelsCount
	{
		get { return mPureLevelsCount; }
		set
		{
			if (mPureLevelsCount != value)
			{
				mPureLevelsCount = value;
			}
		}
	}
	
	public int levelsToAds
	{
		get { return mLevelsToAds; }
		set
		{
			if (mLevelsToAds != value)
			{
				mLevelsToAds = value;
			}
		}
	}
	
	public int levelsToReview
	{
		get { return mLevelsToReview; }
		set
		{
			if (mLevelsToReview != value)
			{
				mLevelsToReview = value;
			}
		}
	}
	
	public bool reviewShown
	{
		get { return mReviewShown; }
		set
		{
			if (mReviewShown != value)
			{
				mReviewShown = value;
			}
		}
	}
	
	public bool reviewNeverShowAgain
	{
		get { return mReviewNeverShowAgain; }
		set
		{
			if (mReviewNeverShowAgain != value)
			{
				mReviewNeverShowAgain = value;
				SaveData();
			}
		}
	}
	#endregion

	#region Init, Reset
	public Profile()
	{
		pagesHelpShown = new List<bool>();
		levelsComplete = new List<bool>();
		levelsTime = new List<float>();
		achievements = new List<Achievement>();
	}
		
	public void Init()
	{
		// Writes fields directly, bypassing the setters, so nothing is saved and no event fires
		// here; Reset does both.
		mDemoCompleted = false;

		currentPageId = 1;
		mCurrentLevelId = 1;

		mStarsCount = 0;
		
		mScore = 0;
		
		mPureLevelsCount = 0;
		mLevelsToReview = 0;
		mReviewNeverShowAgain = false;

		mUsedHintsCount = 0;
		mHintsCount = Settings.initHintsCount;
		mAddHintsShown = false;
		mDifficultyReduceShown = false;
		mDifficultyIncreaseShown = false;

		pagesHelpShown.Clear();
		for (int i = 0; i < Info.pages.Count; i++)
		{
			pagesHelpShown.Add(false);
		}
		
		levelsComplete.Clear();
		for (int i = 0; i < Info.levels.Count; i++)
		{
			// In debug mode every level starts out completed.
			levelsComplete.Add(App.instance.isDebug);
		}

		levelsTime.Clear();
		for (int i = 0; i < Info.levels.Count; i++)
		{
			levelsTime.Add(0.0f);
		}
		
		achievements.Clear();
		for (int i = 0; i < Info.achievements.Count; i++)
		{
			// Builds one concrete achievement per Info entry by kind; a kind not listed in the
			// switch gets no object.
			switch (Info.achievements[i].kind)
			{
				case AchievementKind.TileDrawn:
					achievements.Add(new TileDrawnAchievement(Info.achievements[i]));
					break;
				case AchievementKind.WholeTileDrawn:
					achievements.Add(new WholeTileDrawnAchievement(Info.achievements[i]));
					break;
				case AchievementKind.PureLevels:
					achievements.Add(new PureLevelsAchievement(Info.achievements[i]));
					break;
				case AchievementKind.LevelsComplete:
					achievements.Add(new LevelsCompleteAchievement(Info.achievements[i]));
					break;
				case AchievementKind.PageComplete:
					achievements.Add(new PageCompleteAchievement(Info.achievements[i]));
					break;
				case AchievementKind.AllPagesComplete:
					achievements.Add(new AllPagesCompleteAchievement(Info.achievements[i]));
					break;
				case AchievementKind.AllAchievsTaken:
					achievements.Add(new AllAchievsTakenAchievement(Info.achievements[i]));
					break;
			}
		}
	}
	
	public void Reset()
	{
		Init();
		SaveData();

		// Init skipped the setters, so the score is reported and all three events are raised here
		// for listeners to refresh.
		SocialManager.ReportScore();
		
		if (OnStarsCountChange != null)
			OnStarsCountChange.Invoke(this);

		if (OnScoreChange != null)
			OnScoreChange.Invoke(this);

		if (OnHintsCountChange != null)
			OnHintsCountChange.Invoke(this);
	}
	#endregion

	#region Data
	public string GetPrefix()
	{
		return PREFIX + ".";
	}

	public void Load()
	{
		Init();

		// All data lives under the single key "Profile.Data".
		string key = GetPrefix() + DATA_VAR_NAME;
		if (PlayerPrefs.HasKey(key))		
		{	
			JSONNode values = JSON.Parse(PlayerPrefs.GetString(key));
									
			mCurrentLevelId = values["cl"].AsInt;
			mDemoCompleted = values["dc"].AsInt == 1;
			mUsedHintsCount = values["uh"].AsInt;
			mAddHintsShown = values["ah"].AsInt == 1;
			mDifficultyReduceShown = values["dr"].AsInt == 1;
			mDifficultyIncreaseShown = values["di"].AsInt == 1;
			mReviewNeverShowAgain = values["rv"].AsInt == 1;

			// Copies only as many entries as both lists hold, so extra stored entries are dropped
			// and newly added pages or levels keep their Init defaults.
			for (int i = 0; i < Mathf.Min(pagesHelpShown.Count, values["pgh"].Count); i++)
			{
				pagesHelpShown[i] = values["pgh"][i].AsInt == 1;
			}

			for (int i = 0; i < Mathf.Min(levelsComplete.Count, values["lvs"].Count); i++)
			{
				levelsComplete[i] = values["lvs"][i].AsInt == 1;
				// mStarsCount was zeroed by Init and is counted up again from the stored flags.
				if (levelsComplete[i])
					mStarsCount++;
			}

			if (values["tms"] != null)
			{
				for (int i = 0; i < Mathf.Min(levelsTime.Count, values["tms"].Count); i++)
				{
					// Times are stored as whole tenths of a second, so 123 becomes 12.3 s.
					levelsTime[i] = values["tms"][i].AsFloat / 10.0f;
					// Score is not saved; it is rebuilt as the sum of each level's time score.
					mScore += GetLevelScore(i + 1);
				}
			}

			for (int i = 0; i < values["ach"].Count; i++)
			{
				// Stored achievements are matched by id; ids with no matching achievement are
				// skipped.
				var ach = GetAchievementById(values["ach"][i]["id"]);
				if (ach != null)
				{
					ach.SetParams(values["ach"][i]["c"].AsInt == 1, values["ach"][i]["n"].AsInt);
				}
			}

			// Re-evaluates every achievement against the loaded state after the stored values are
			// applied.
			for (int i = 0; i < achievements.Count; i++)
			{
				achievements[i].Check();
			}
			
			if (values["hn"] != null)
			{
				mHintsCount = values["hn"].AsInt;
			}
			else
			{
				// Data without "hn" gets one extra hint per addHintPeriod stars, as
				// SetLevelComplete grants: with 3 initial hints, period 5 and 12 stars, that is 3
				// + 2 = 5.
				mHintsCount = Settings.initHintsCount + mStarsCount / Settings.addHintPeriod;
			}
		}

		// Level ids start at 1, so a stored 0 is replaced before the page is derived.
		if (mCurrentLevelId == 0)
		{
			mCurrentLevelId = 1;
		}

		currentPageId = (mCurrentLevelId - 1) / Settings.levelsOnPage + 1;
	}

	public void SaveData()
	{
		// Builds the JSON by hand, writing booleans as 0 or 1; Load reads the same short keys.
		string values = "{";

		values += "\"pgh\":[";
		for (int i = 0; i < pagesHelpShown.Count; i++)
		{
			values += (pagesHelpShown[i] == false ? "0" : "1");
			if (i < pagesHelpShown.Count - 1)
				values += ",";
		}
		values += "],";

		values += "\"lvs\":[";
		for (int i = 0; i < levelsComplete.Count; i++)
		{
			values += (levelsComplete[i] == false ? "0" : "1");
			if (i < levelsComplete.Count - 1)
				values += ",";
		}
		values += "],";

		values += "\"tms\":[";
		for (int i = 0; i < levelsTime.Count; i++)
		{
			// The int cast truncates the time in tenths rather than rounding it.
			values += string.Empty + (int)(levelsTime[i] * 10.0f);
			if (i < levelsTime.Count - 1)
				values += ",";
		}
		values += "],";
		
		values += "\"ach\":[";
		for (int i = 0; i < achievements.Count; i++)
		{
			values += "{";
			values += "" + "\"id\":\"" + achievements[i].info.id + "\",";
			values += "" + "\"c\":" + (achievements[i].isComplete == false ? "0" : "1") + ",";
			values += "" + "\"n\":" + achievements[i].count;
			values += "}";
			if (i < achievements.Count - 1)
				values += ",";
		}
		values += "],";

		values += "\"cl\":" + mCurrentLevelId + ",";
		values += "\"dc\":" + (mDemoCompleted == false ? "0" : "1") + ",";
		values += "\"hn\":" + mHintsCount + ",";
		values += "\"uh\":" + mUsedHintsCount + ",";
		values += "\"ah\":" + (mAddHintsShown == false ? "0" : "1") + ",";
		values += "\"dr\":" + (mDifficultyReduceShown == false ? "0" : "1") + ",";
		values += "\"di\":" + (mDifficultyIncreaseShown == false ? "0" : "1") + ",";
		values += "\"rv\":" + (mReviewNeverShowAgain == false ? "0" : "1");

		values += "}";

		PlayerPrefs.SetString(GetPrefix() + DATA_VAR_NAME, values);
	}
	#endregion
		
	#region Pages
	public int GetPageStarsCount(int id)
	{
		int count = 0;

		// Page 2 with 12 levels per page covers indices 12 to 23; the Count check handles a last
		// page that is not full.
		int offset = (id - 1) * Settings.levelsOnPage;
		for (int i = offset; i < offset + Settings.levelsOnPage; i++)
		{
			if (i < levelsComplete.Count && levelsComplete[i])
				count++;
		}
			
		return count;
	}
		
	public bool IsPageUnlocked(int id)
	{
		var info = Info.GetPageById(id);
		return starsCount >= info.starsRequired;
	}

	public bool IsPageHelpShown(int id)
	{
		return pagesHelpShown[id - 1];
	}
		
	public void SetPageHelpShown(int id)
	{
		if (!pagesHelpShown[id - 1])
		{
			pagesHelpShown[id - 1] = true;
			SaveData();
		}
	}
	#endregion
		
	#region Levels
	public bool IsLevelComplete(int id)
	{
		return levelsComplete[id - 1];
	}
		
	public void SetLevelComplete(int id)
	{
		if (!levelsComplete[id - 1])
		{
			levelsComplete[id - 1] = true;
			
			// Goes through the setter so OnStarsCountChange fires.
			starsCount++;

			// A hint is granted each time the star count reaches a multiple of addHintPeriod: with
			// period 5, the 5th and 10th stars each add one.
			if (mStarsCount % Settings.addHintPeriod == 0)
				hintsCount++;
			
			SaveData();
		}
	}
		
	public float GetLevelTime(int id)
	{
		return levelsTime[id - 1];
	}
		
	public int GetScoreByTime(float time)
	{
		int score = 0;
		// Rounds to tenths first, so a time under 0.05 s counts as 0 and scores nothing.
		time = Mathf.Round(time * 10.0f) / 10.0f;

		if (time > 0.0f)
		{
			// Gives 10 points per second under 60: 15.0 s scores 450, and 60 s or more scores 0.
			score = (int)Mathf.Round(600.0f * Mathf.Max(60.0f - time, 0.0f) / 60.0f);
		}

		return score;
	}

	public int GetLevelScore(int id)
	{
		float time = levelsTime[id - 1];
		return GetScoreByTime(time);
	}
		
	public void SetLevelTime(int id, float time)
	{
		float t = Mathf.Round(time * 10.0f) / 10.0f;
		// Caps the time at 60 s, where the score is already 0.
		if (t > 60.0f) 
			t = 60.0f;

		// Stores only a first time or a better one, so a time that rounds to 0.0 counts as not yet
		// recorded.
		if (levelsTime[id - 1] == 0.0f || t < levelsTime[id - 1])
		{
			int prev = GetLevelScore(id);
			levelsTime[id - 1] = t;
			int curr = GetLevelScore(id);

			// Adds only the difference: improving from 20.0 s (400) to 15.0 s (450) adds 50
			// through the score setter.
			score += (curr - prev);
			
			SaveData();
		}
	}
	#endregion
	
	#region Achievements
	public List<Achievement> CheckAchievements()
	{
		var newAch = new List<Achievement>();
		
		foreach (var ach in achievements)
		{
			// Checks only incomplete achievements and returns those that became complete in this
			// call; saves only if there are any.
			if (!ach.isComplete)
			{
				ach.Check();
				
				if (ach.isComplete)
					newAch.Add(ach);
			}
		}
		
		if (newAch.Count > 0)
		{
			SaveData();
		}
		
		return newAch;
	}
	
	/// <summary>
	/// Linear search that returns the first match, or null if none matches.
	/// </summary>
	public Achievement GetAchievementById(string id)
	{
		foreach (var ach in achievements)
		{
			if (ach.info.id == id)
			{
				return ach;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches on both kind and param and returns the first match, or null.
	/// </summary>
	public Achievement GetAchievement(AchievementKind kind, int param)
	{
		foreach (var ach in achievements)
		{
			if (ach.info.kind == kind && ach.info.param == param)
			{
				return ach;
			}
		}
		
		return null;
	}
	#endregion
}
