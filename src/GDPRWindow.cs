/*
 * Consent window whose texts take the scheme's text colour and whose buttons get yellow, green and
 * button colours each time it is shown. Yes and No play a tap, close the window, then run OnYes or
 * OnNo if one is set. The close button is shown, and a background click closes the window, only
 * when openFromSettings is true; OnStart reads that flag, so it must be set before OnStart runs.
 */
using UnityEngine;
using UnityEngine.UI;
using HUX.Focus;
using Sellevio;

public class GDPRWindow : Window
{
  [Space]
  public Text title;
  public Text message;
  public Text link;
  [Space]
  public GameObject closeButton;
  public System.Action OnYes;
  public System.Action OnNo;
  public GameObject noButton;
  public GameObject yesButton;
  [HideInInspector] public bool openFromSettings;

  protected override void OnStart()
  {
    closeButton.SetActive(openFromSettings);
  }

  protected override void ShowWindow(bool immediate = false)
  {
    base.ShowWindow(immediate);
    title.color = Settings.textColor;
    message.color = Settings.textColor;
    link.color = Settings.textColor;
    UpdateButtons();
  }

  private void UpdateButtons()
  {
    noButton.GetComponent<Image>().color = Settings.GetColor("yellow");
    yesButton.GetComponent<Image>().color = Settings.GetColor("green");
    closeButton.GetComponent<Image>().color = Settings.buttonColor;
  }

  /// <summary>
  /// Outside settings the background click is ignored, so the player has to answer Yes or No.
  /// </summary>
  public override void OnBackgroundClick()
  {
    if (openFromSettings)
    {
      base.OnBackgroundClick();
    }
  }

  public void OnLearnMoreLinkClick()
  {
    Application.OpenURL("https://gdpr-info.eu/");
  }

  public void OnNoButtonClick()
  {
    SoundManager.PlaySoundFX(SoundFX.Tap);
    Close();
    if (OnNo != null)
    {
      OnNo();
    }
  }

  public void OnYesButtonClick()
  {
    SoundManager.PlaySoundFX(SoundFX.Tap);
    Close();
    if (OnYes != null)
    {
      OnYes();
    }
  }

  public void OnCloseButtonClick()
  {
    SoundManager.PlaySoundFX(SoundFX.Tap);
    Close();
  }
}
