/*
 * The HUD view passes its pause and back-button events to handlers that its owner must set before
 * they fire.
 */
using OniView;

/// <summary>
/// The HUD during play.
/// </summary>
public class GameMenu : ViewContainer
{
	public Visible PauseButtonVisible;
	public NumLabel ResumeCountDownLabel;
	public NumLabel ScoreLabel;
	public NumLabel TimeLabel;
	public System.Action OnGamePausedHandler;
	public System.Action BackPressEventHandler;

	public void OnGamePaused()
	{
		OnGamePausedHandler();
	}

	public override void OnBackButtonPress()
	{
		BackPressEventHandler();
	}
}
