using UnityEngine;

/// <summary>
/// Debug script used to equip a random item drawn from the items database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Items are drawn only from the first database.
		var list = InvDatabase.list[0].items;

		// Die if there is nothing to choose from
		if (list.Count == 0) return;

		// The exclusive upper bound gives qualities 0 to 11.
		var emax = 12;

		// Pick a random recipe
		var itemID = UnityEngine.Random.Range(0, list.Count);
		// The list position is passed as the item's ID.
		var template = list[itemID];

		// Create a new item
		var item = new InvGameItem(itemID, template);

		// Random quality
		item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, emax);

		// Random item level
		item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);

		// Equip it
		equipment.Equip(item);
	}
}
