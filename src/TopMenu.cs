/*
 * Title view that passes its game-start and sound-settings button events to handlers the owner
 * assigns.
 */
using OniView;

public class TopMenu : ViewContainer
{
	public System.Action OnGameStartClickedHandler;
	public System.Action OnSoundSettingsClickedHandler;

	public void OnGameStartClicked()
	{
		OnGameStartClickedHandler();
	}

	public void OnSoundSettingsClicked()
	{
		OnSoundSettingsClickedHandler();
	}
}
