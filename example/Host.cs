/*
 * Builds the scene, runs one frame, then answers each line read from standard input until input
 * ends, and finally calls Engine.Quit. Build must come first: it parks the prefabs under an
 * inactive object and sets their fields by hand. Run maps a command to input state or direct
 * calls, steps frames through Engine, and reports the shown views, the volume and the active Boms.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using OniView;

/// <summary>
/// Builds the scene in code as the scene file would hold it, runs frames and takes typed commands.
/// </summary>
public static class Host
{
	public static void Main()
	{
		Build();
		Console.WriteLine(Run("wait 0"));
		for (string line; (line = Console.ReadLine()) != null; )
		{
			Console.WriteLine(Run(line));
		}
		Engine.Quit();
	}

	public static void Build()
	{
		GameObject prefabs = Make("Prefabs", null);
		// Deactivated before anything is added beneath it, so no prefab wakes or updates; clones
		// copy each object's own active flag and come out active.
		prefabs.SetActive(false);
		GameMenu gameMenu = Add<GameMenu>("GameMenu", prefabs);
		gameMenu.PauseButtonVisible = Add<Visible>("PauseButton", gameMenu.gameObject);
		gameMenu.ResumeCountDownLabel = Add<NumLabel>("ResumeCountDown", gameMenu.gameObject);
		// Hidden in the prefab, so each clone's countdown stays out of the listing until it is
		// shown.
		gameMenu.ResumeCountDownLabel.gameObject.SetActive(false);
		gameMenu.ScoreLabel = Add<NumLabel>("Score", gameMenu.gameObject);
		gameMenu.TimeLabel = Add<NumLabel>("Time", gameMenu.gameObject);
		ResultMenu resultMenu = Add<ResultMenu>("ResultMenu", prefabs);
		Set(resultMenu, "ScoreLabel", Add<NumLabel>("Score", resultMenu.gameObject));
		Set(resultMenu, "StageLabel", Add<NumLabel>("Stage", resultMenu.gameObject));
		Bom bom = Add<Bom>("Bom", prefabs);
		// BonSaiGame skips Boms whose Collider2D is disabled.
		bom.gameObject.AddComponent<Collider2D>();
		bom.gameObject.AddComponent<AudioSource>();
		bom.gameObject.AddComponent<Renderer>();
		bom.gameObject.AddComponent<RandomRotate>();
		BonSaiGame game = Add<BonSaiGame>("Game", prefabs);
		Set(game, "BomPrefab", bom);

		ViewManager viewManager = Add<ViewManager>("ViewManager", null);
		viewManager.Root = Add<ViewContainer>("Root", viewManager.gameObject);
		Add<VideoRecordManager>("VideoRecordManager", null);
		// Main is active, so any Awake of it runs inside AddComponent before the fields below are
		// set; its Start in the first frame sees them.
		Main main = Add<Main>("Main", null);
		Set(main, "MouseTrailer", Make("MouseTrailer", null));
		Component[] mainPrefabs = { game, gameMenu, resultMenu, Add<TopMenu>("TopMenu", prefabs), Add<OptionMenu>("OptionMenu", prefabs), Add<PauseMenu>("PauseMenu", prefabs),
			Add<StaffRollMenu>("StaffRollMenu", prefabs), Add<TutorialMenu>("TutorialMenu1", prefabs), Add<TutorialMenu>("TutorialMenu2", prefabs) };
		foreach (Component prefab in mainPrefabs)
		{
			Set(main, prefab.gameObject.name + "Prefab", prefab);
		}

		InvDatabase database = Add<InvDatabase>("Database", null);
		InvEquipment equipment = Add<InvEquipment>("Player", null);
		// Ids 1 and 2 match items that the loop below adds; 99 matches none.
		equipment.gameObject.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 99 };
		Add<EquipRandomItem>("RandomItem", null).equipment = equipment;
		string[] names = { "Sword", "Buckler", "Helm" };
		for (int id = 1; id <= names.Length; id++)
		{
			// The id doubles as the enum value: 1 is Weapon for Sword, 2 is Shield for Buckler, 3
			// is Head for Helm.
			InvBaseItem.Slot slot = (InvBaseItem.Slot)id;
			database.items.Add(new InvBaseItem { id = id, name = names[id - 1], slot = slot, maxItemLevel = 10 });
			UIEquipmentSlot equipmentSlot = Add<UIEquipmentSlot>(slot.ToString(), null);
			equipmentSlot.equipment = equipment;
			equipmentSlot.slot = slot;
		}
	}

	public static string Run(string command)
	{
		// The appended empty word keeps words[1] in range for one-word commands such as back;
		// swipe still needs four numbers.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
		// Words that aren't numbers become 0, so n lines up with words: wait 0.5 gives 0, 0.5, 0.
		float[] n = words.Select(w => float.TryParse(w, out float f) ? f : 0).ToArray();
		// Only active objects match, so prefabs are never targets and names need their (Clone)
		// suffix.
		GameObject target = Engine.objects.FirstOrDefault(g => g.name == words[1] && g.activeInHierarchy);
		if (words[0] == "send" && target != null)
		{
			target.transform.SendMessage(words[2]);
		}
		else if (words[0] == "swipe")
		{
			// The mouse button held while the pointer moves 10 units a frame, then released.
			int steps = (int)Math.Ceiling(Vector3.Distance(new Vector3(n[1], n[2], 0), new Vector3(n[3], n[4], 0)) / 10);
			// i runs up to steps inclusive: 0,0 to 30,40 is 50 units, so 5 steps and 6 frames, at
			// 0,0 then 6,8 up to 30,40; Max(steps, 1) stops a zero-length swipe from dividing by
			// zero.
			for (int i = 0; i <= steps; i++)
			{
				Input.mouseButton = true;
				Input.mousePosition = new Vector3(n[1] + (n[3] - n[1]) * i / Math.Max(steps, 1), n[2] + (n[4] - n[2]) * i / Math.Max(steps, 1), 0);
				Engine.Frame();
			}
			Input.mouseButton = false;
		}
		else if (words[0] == "wait")
		{
			// wait 1 gives 60 frames here plus the closing frame below, 61 in all; wait 0 gives
			// only that one.
			for (int i = 0; i < Math.Round(n[1] * 60); i++)
			{
				Engine.Frame();
			}
		}
		else if (words[0] == "pause" || words[0] == "resume")
		{
			Engine.Pause(words[0] == "pause");
		}
		else if (words[0] == "yes" || words[0] == "no")
		{
			DialogManager.Instance.Answer(words[0] == "yes");
		}
		else if (words[0] == "back")
		{
			// Cleared after the closing frame, so GetKeyUp(Escape) is true in that frame alone.
			Input.keyUp = KeyCode.Escape;
		}
		else
		{
			return "unknown command or object";
		}
		Engine.Frame();
		Input.keyUp = KeyCode.None;
		// The shown views under the root, top last, with their number labels; the sound volume; where each Bom is.
		var views = ViewManager.Instance.Root.children.Where(v => v.gameObject.activeSelf).Select(v => v.gameObject.name + string.Concat(Engine.objects
			.Where(g => g.transform.parent == v.transform && g.activeSelf && g.GetComponent<NumLabel>() != null).Select(g => " " + g.name + "=" + g.GetComponent<NumLabel>().Num)));
		var boms = Engine.objects.Where(g => g.GetComponent<Bom>() != null && g.activeInHierarchy).Select(g => g.transform.localPosition.x + "," + g.transform.localPosition.y);
		return "views: " + string.Join(" | ", views) + "; volume " + AudioListener.volume + "; boms at " + string.Join(" ", boms);
	}

	static GameObject Make(string name, GameObject parent)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent?.transform;
		return gameObject;
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

	/// <summary>
	/// As the inspector does.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		// field must name a non-public instance field; for a public or missing one GetField
		// returns null and SetValue throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
