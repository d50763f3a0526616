/// <summary>
/// The base of the achievement kinds. Each kind reports its progress through SocialManager.
/// </summary>
public class Achievement
{
	public AchievementInfo info;
	public int count;

	protected bool mIsComplete;
	public virtual bool isComplete
	{
		get { return mIsComplete; }
		set { mIsComplete = value; }
	}

	public virtual float progress
	{
		get { return isComplete ? 100.0f : 0.0f; }
	}

	public virtual string progressString
	{
		get { return string.Empty; }
	}

	public Achievement(AchievementInfo info)
	{
		this.info = info;
	}

	public virtual void Check()
	{
	}

	/// <summary>
	/// Restores saved values without reporting.
	/// </summary>
	public virtual void SetParams(bool isComplete, int count)
	{
		mIsComplete = isComplete;
		this.count = count;
	}
}
