/*
 * Pause view that passes its resume, retry, sound-settings and to-title button events to handlers
 * that its owner assigns.
 */
using OniView;

public class PauseMenu : ViewContainer
{
	public System.Action OnResumeGameHandler;
	public System.Action OnRetryGameHandler;
	public System.Action OnSoundSettingHandler;
	public System.Action OnToTopHandler;

	public void OnResumeGame()
	{
		OnResumeGameHandler();
	}

	public void OnRetryGame()
	{
		OnRetryGameHandler();
	}

	public void OnSoundSetting()
	{
		OnSoundSettingHandler();
	}

	public void OnToTop()
	{
		OnToTopHandler();
	}
}
