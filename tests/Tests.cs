/*
 * Each test builds the host's scene anew, drives it with Host.Run commands, and checks the printed
 * views, the captured console log and fields of the live game. All tests share the static engine
 * state and Console, so the assembly attribute turns off parallel runs. Dispose calls Engine.Quit,
 * which clears the objects. Statics such as PlayNum, AudioListener.volume and PlayerPrefs carry
 * over between tests, which is why the constructor resets PlayNum and the review test clears its
 * saved flag.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static InvBaseItem;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test builds the example's scene and drives it with the host's commands.
public class Tests : IDisposable
{
	StringWriter log = new StringWriter();
	InvEquipment equipment;

	public Tests()
	{
		// Debug output and host replies both go to log, which Logged counts.
		Console.SetOut(log);
		// Init raises this to 2 on the first Play, so no tutorial opens.
		BonSaiGame.PlayNum = 1;
		Host.Build();
		Host.Run("wait 0");
		equipment = Engine.objects.First(g => g.name == "Player").GetComponent<InvEquipment>();
	}

	public void Dispose() => Engine.Quit();

	static BonSaiGame Game => NullableSingletonMonoBehaviour<BonSaiGame>.Instance;
	/// <summary>
	/// Splitting on the line yields one piece more than its occurrences: two hits give three
	/// pieces.
	/// </summary>
	int Logged(string line) => log.ToString().Split(line).Length - 1;

	/// The views on the screen after the command.
	static string Views(string command) => Host.Run(command).Split(';')[0];
	static string Send(string view, string message) => Views($"send {view}(Clone) {message}");
	static string Play() => Send("TopMenu", "OnGameStartClicked") + Views("wait 1");

	/// A swipe over a Bom not yet slashed.
	static string SwipeOnBom(float dx = 0)
	{
		// Without a slashable Bom the swipe is placed at x = -99, further than SlashDistance from
		// any on-screen Bom.
		Vector3 p = Engine.objects.FirstOrDefault(g => g.name == "Bom(Clone)" && g.GetComponent<Collider2D>().enabled)?.transform.localPosition ?? new Vector3(-99, 0, 0);
		// A Bom at 100,200 with dx 20 gives swipe 80 200 120 200.
		return $"swipe {p.x - dx} {p.y} {p.x + dx} {p.y}";
	}

	[Fact]
	public void StartShowsOnlyTheTitleAndStartsSessionAndAds()
	{
		Assert.Equal("views: TopMenu(Clone)", Views("wait 0"));
		// Counts are whole and non-negative, so a product of 1 means each line was logged exactly
		// once.
		Assert.Equal(1, Logged("FoxPlugin.sendStartSession") * Logged("AdManager.Init"));
	}

	[Fact]
	public void GameStartShowsGameAndHudAndRemovesTheTitleASecondLater()
	{
		Assert.Equal("views: GameMenu(Clone) Score=0 Time=60", Send("TopMenu", "OnGameStartClicked"));
		Views("wait 1");
		// The listing shows only active views, so this checks that the title left Root.children
		// rather than just being hidden.
		Assert.Single(OniView.ViewManager.Instance.Root.children);
		Assert.Equal(1, Logged("StartRecording"));
	}

	[Fact]
	public void PauseResumeRetryAndToTop()
	{
		Play();
		Assert.EndsWith("| PauseMenu(Clone)", Send("GameMenu", "OnGamePaused"));
		Assert.Contains("ResumeCountDown=3", Send("PauseMenu", "OnResumeGame") + Views("wait 1") + Views("wait 1"));
		Assert.NotEqual(Views("wait 1"), Views("wait 1"));
		Assert.Equal(1, Engine.objects.Count(g => g.name == "PauseButton" && g.activeInHierarchy));
		Assert.EndsWith("| PauseMenu(Clone)", Views("back"));
		Send("PauseMenu", "OnRetryGame");
		// The constructor sets 1, Play raises it to 2 and the retry to 3.
		Assert.Equal(3, BonSaiGame.PlayNum);
		Views("back");
		Assert.Equal("views: TopMenu(Clone)", Send("PauseMenu", "OnToTop"));
	}

	[Fact]
	public void SoundSettingsFromPauseAndTitleMuteAndUnmute()
	{
		Play();
		Send("GameMenu", "OnGamePaused");
		Send("PauseMenu", "OnSoundSetting");
		Send("OptionMenu", "OnSoundClicked");
		Assert.Equal(0, AudioListener.volume);
		Assert.EndsWith("| PauseMenu(Clone)", Send("OptionMenu", "OnOKClicked"));
		Send("PauseMenu", "OnToTop");
		Send("TopMenu", "OnSoundSettingsClicked");
		Send("OptionMenu", "OnSoundClicked");
		Assert.Equal("views: TopMenu(Clone)", Send("OptionMenu", "OnOKClicked"));
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void GameEndShowsResultStopsRecordingAndGoesOn()
	{
		Play();
		Game.Score = 300;
		Game.StageIndex = 2;
		// Play already used about a second, so 60 more run out the clock; StageIndex 2 shows as
		// Stage=3.
		Assert.Equal("views: ResultMenu(Clone) Score=300 Stage=3", Views("wait 60"));
		Assert.Equal(1, Logged("VideoRecordManager.StopRecording 3 30000"));
		Assert.StartsWith("views: GameMenu(Clone) Score=0", Send("ResultMenu", "OnNextGame") + Views("wait 61"));
		Assert.Equal("views: TopMenu(Clone)", Send("ResultMenu", "OnToTop"));
	}

	[Fact]
	public void ReviewIsAskedOnceAfterTenPlaysWithAHighScore()
	{
		PlayerSaveData.Instance.SaveData(PlayerSaveData.PlayerPrefsKey.IsReview, 0);
		// Plays 8, 9 and 10 follow, and the dialog is expected once over all three.
		BonSaiGame.PlayNum = 7;
		for (int play = 0; play < 3; play++)
		{
			Play();
			Game.Score = 5000;
			Views("wait 60");
			Assert.Equal("views: TopMenu(Clone)", Send("ResultMenu", "OnToTop"));
			Views("yes");
		}
		Assert.Equal(1, Logged("ShowSelectDialog") * Logged("OpenURL itms-apps:"));
	}

	[Fact]
	public void ReturningToTheAppOpensThePauseMenuOnlyDuringPlay()
	{
		Views("pause");
		Assert.Equal("views: TopMenu(Clone)", Views("resume"));
		Play();
		Views("pause");
		Assert.EndsWith("| PauseMenu(Clone)", Views("resume"));
	}

	[Fact]
	public void BackPressEventReturnsToTheTitle()
	{
		Play();
		Assert.Equal("views: TopMenu(Clone); volume 1; boms at ", Host.Run("send Main BackPressEvent"));
	}

	[Fact]
	public void QuitDisposesTheAds()
	{
		Engine.Quit();
		Assert.Equal(1, Logged("AdManager.OnDisable"));
	}

	[Fact]
	public void SwipeOverABomScoresAndTheClockEndsTheGame()
	{
		Play();
		Views(SwipeOnBom(20));
		Assert.Equal(100, Game.Score);
		Assert.EndsWith("boms at ", Host.Run("wait 0.5"));
		Assert.Equal("views: ResultMenu(Clone) Score=100 Stage=1", Views("wait 60"));
	}

	[Fact]
	public void NothingRunsWhilePausedAndABomIsSlashedOnce()
	{
		Play();
		string paused = Host.Run("send GameMenu(Clone) OnGamePaused");
		Views(SwipeOnBom());
		// The report must match exactly, so the paused swipe scored nothing and neither the clock
		// nor any Bom changed.
		Assert.Equal(paused, Host.Run("wait 2"));
		Send("PauseMenu", "OnResumeGame");
		Views("wait 3");
		// Built once, so the second swipe passes the same spot and must not score again.
		string swipe = SwipeOnBom();
		Views(swipe);
		Views(swipe);
		Assert.Equal(100, Game.Score);
	}

	[Fact]
	public void StagesComeEveryTenSlashesWithTutorialsOnTheFirstPlayAndTheStaffRollOnce()
	{
		// The first Play makes this 1, which brings the tutorials.
		BonSaiGame.PlayNum = 0;
		string seen = "";
		for (int play = 0; play < 2; play++)
		{
			Play();
			// The first play runs to stage 4, past the staff roll at 3; the second stops at stage
			// 1.
			while (Game.StageIndex < 4 - 3 * play)
			{
				string views = Views("wait 0.1");
				foreach (string menu in new[] { "TutorialMenu1", "TutorialMenu2", "StaffRollMenu" }.Where(views.Contains))
				{
					seen += menu + Game.StageIndex + " ";
					Assert.Equal(views, Views("wait 1"));
					// Only one of the two sends has a receiver on each menu; the other changes
					// nothing.
					Send(menu, "OnResumeGame");
					Send(menu, "OnOKClicked");
				}
				Views(SwipeOnBom());
				// 100 points a slash and 10 slashes a stage make StageIndex equal Score / 1000.
				Assert.Equal(Game.Score / 1000, Game.StageIndex);
			}
			Views("send Main BackPressEvent");
		}
		Assert.Equal("TutorialMenu10 TutorialMenu21 StaffRollMenu3 ", seen);
	}

	[Fact]
	public void EquipItemsEquipsTheKnownIdsAndRemovesItself()
	{
		Assert.Equal("Sword Buckler", equipment.GetItem(Slot.Weapon).baseItem.name + " " + equipment.GetItem(Slot.Shield).baseItem.name);
		Assert.Equal(1, Logged("Can't resolve the item ID of 99"));
		// A destroyed component is removed from its object's list, so GetComponent gives null.
		Assert.Null(equipment.GetComponent<EquipItems>());
	}

	[Fact]
	public void RandomItemEquipsAnItemOfTheFirstDatabase()
	{
		Slot[] slots = { Slot.Weapon, Slot.Shield, Slot.Head };
		InvGameItem[] before = slots.Select(equipment.GetItem).ToArray();
		Views("send RandomItem OnClick");
		Assert.Contains(slots.Select(equipment.GetItem).Except(before).Single().baseItem, InvDatabase.list[0].items);
	}

	[Fact]
	public void ASlotClickPicksUpAndPutsBackAndAnotherSlotRefuses()
	{
		InvGameItem sword = equipment.GetItem(Slot.Weapon);
		InvGameItem buckler = equipment.GetItem(Slot.Shield);
		Views("send Weapon OnClick");
		// The first click lifts the sword into the pointer's item and empties the slot.
		Assert.Null(equipment.GetItem(Slot.Weapon));
		Views("send Shield OnClick");
		// The shield slot refuses the sword and hands it back, so the buckler stays.
		Assert.Same(buckler, equipment.GetItem(Slot.Shield));
		Views("send Weapon OnClick");
		Assert.Same(sword, equipment.GetItem(Slot.Weapon));
	}
}
