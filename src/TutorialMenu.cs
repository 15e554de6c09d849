/*
 * Tutorial view whose button calls the handler that its owner assigns.
 */
using OniView;

public class TutorialMenu : ViewContainer
{
	public System.Action OnResumeGameHandler;

	public void OnResumeGame()
	{
		OnResumeGameHandler();
	}
}
