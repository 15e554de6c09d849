/*
 * End-of-round view: Init fills the score and stage labels, and its two buttons call handlers that
 * the owner assigns.
 */
using UnityEngine;
using OniView;

public class ResultMenu : ViewContainer
{
	[SerializeField]
	private NumLabel ScoreLabel;
	[SerializeField]
	private NumLabel StageLabel;
	public System.Action OnToTopHandler;
	public System.Action OnNextGameHandler;

	/// <summary>
	/// The stage is shown 1-based.
	/// </summary>
	public void Init(int score, int stageIndex)
	{
		ScoreLabel.Num = score;
		// StageIndex 2 is shown as 3.
		StageLabel.Num = stageIndex + 1;
	}

	public void OnToTop()
	{
		OnToTopHandler();
	}

	public void OnNextGame()
	{
		OnNextGameHandler();
	}
}
