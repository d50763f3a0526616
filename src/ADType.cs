/// <summary>
/// Six ADType values, with RewardVideoAD first and so the zero default of the enum.
/// </summary>
public enum ADType
{
	RewardVideoAD,
	SceneVideoAD,
	CPAD,
	RedGift,
	NativeStartAD,
	NativeEndAD
}
