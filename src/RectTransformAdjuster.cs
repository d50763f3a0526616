/*
 * Gets its RectTransform on Start and runs Adjust then and again on banner show and hide messages.
 */
using UnityEngine;

public class RectTransformAdjuster : MonoBehaviour
{
	private RectTransform rectTransform;
	
	#region Events
	void Start()
	{
		rectTransform = GetComponent<RectTransform>();
		
		Adjust();
	}
	
	void OnDestroy()
	{
		
	}
	
	void OnBannerShow()
	{
		Adjust();
	}
	
	void OnBannerHide()
	{
		Adjust();
	}
	#endregion
	
	#region Process
	private void Adjust()
	{
	}
	#endregion
}
