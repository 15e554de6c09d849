/*
 * Sound settings view: the sound button sets any positive volume to 0, and otherwise to 1.
 */
using UnityEngine;
using OniView;

/// <summary>
/// The sound settings.
/// </summary>
public class OptionMenu : ViewContainer
{
	public System.Action OnOKClickedHandler;

	public void OnOKClicked()
	{
		OnOKClickedHandler();
	}

	public void OnSoundClicked()
	{
		AudioListener.volume = AudioListener.volume > 0 ? 0 : 1;
	}
}
