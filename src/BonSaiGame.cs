/*
 * Runs one round. Init counts the play and resets the clock. After that, each unpaused Update
 * spawns a Bom clone every SpawnInterval seconds, scores Boms within SlashDistance of the held
 * mouse, and raises the stage every SlashesPerStage slashes. The owner must set both handlers and
 * call Init before the first Update. OnGameEndHandler fires on the frame the clock reaches zero;
 * after that frame, Update only refreshes the labels.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One play: a Bom appears every second and the player slashes them with the mouse until the clock runs out.
/// </summary>
public class BonSaiGame : NullableSingletonMonoBehaviour<BonSaiGame>
{
	public static int PlayNum;
	public int Score;
	public int StageIndex;
	public System.Action OnGameEndHandler;
	public System.Action OnStaffRollHandler;

	[SerializeField]
	private Bom BomPrefab;
	[SerializeField]
	private float GameTime = 60, SpawnInterval = 1, SlashDistance = 48;
	[SerializeField]
	private int SlashScore = 100, SlashesPerStage = 10, StaffRollStageIndex = 3;

	private GameMenu gameMenu;
	private GameObject mouseTrailer;
	private List<Bom> boms = new List<Bom>();
	private float timeLeft;
	private float spawnTime;
	private int slashes;
	private bool paused;

	public void Init(GameMenu gameMenu, GameObject mouseTrailer)
	{
		PlayNum++;
		this.gameMenu = gameMenu;
		this.mouseTrailer = mouseTrailer;
		timeLeft = GameTime;
		if (PlayNum == 1)
		{
			Main.Instance.OpenTutorialMenu1();
		}
	}

	void Update()
	{
		gameMenu.TimeLabel.Num = (int)timeLeft;
		gameMenu.ScoreLabel.Num = Score;
		if (paused || timeLeft <= 0)
		{
			return;
		}

		spawnTime += Time.deltaTime;
		if (spawnTime >= SpawnInterval)
		{
			// Subtracting keeps the overshoot, so spawns stay on the SpawnInterval rhythm.
			spawnTime -= SpawnInterval;
			Bom bom = Instantiate(BomPrefab);
			bom.transform.parent = transform;
			bom.transform.localPosition = new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height), 0);
			boms.Add(bom);
		}

		if (Input.GetMouseButton(0))
		{
			mouseTrailer.transform.localPosition = Input.mousePosition;
			boms.RemoveAll(bom => bom == null);
			foreach (Bom bom in boms)
			{
				// paused is read for each Bom, so a pause set during this loop stops the remaining
				// slashes.
				if (!paused && bom.GetComponent<Collider2D>().enabled && Vector3.Distance(bom.transform.localPosition, Input.mousePosition) <= SlashDistance)
				{
					bom.SendMessage("Slash");
					Score += SlashScore;
					// With the defaults of 100 points a slash and 10 slashes a stage, StageIndex
					// equals Score / 1000.
					if (++slashes % SlashesPerStage == 0)
					{
						StageUp();
					}
				}
			}
		}

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			OnGameEndHandler();
		}
	}

	void StageUp()
	{
		StageIndex++;
		if (StageIndex == 1 && PlayNum == 1)
		{
			Main.Instance.OpenTutorialMenu2();
		}
		if (StageIndex == StaffRollStageIndex)
		{
			OnStaffRollHandler();
		}
	}

	public void PauseGame()
	{
		paused = true;
	}

	public void ResumeGame()
	{
		paused = false;
	}

	void Remove()
	{
		Destroy(gameObject);
	}
}
