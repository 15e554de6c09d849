using UnityEngine;

/// <summary>
/// Automatically equips items specified by the ID in the specified order.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Equips every resolvable ID in array order. The component then removes itself, even when the
	/// array is empty or null.
	/// </summary>
	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Make sure there is equipment
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// The integer Random.Range excludes its maximum, so quality is drawn from 0 to 11.
			int emax = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				// The ID stored in the array
				int id = itemIDs[i];

				// Look up the recipe based on the stored ID
				InvBaseItem template = InvDatabase.FindByID(id);

				if (template != null)
				{
					// Create a new item, setting its level and quality based on the looked up values
					InvGameItem item = new InvGameItem(id, template);
					item.quality = (InvGameItem.Quality)Random.Range(0, emax);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);

					// Add this item to the list of generated items
					eq.Equip(item);
				}
				else
				{
					// Unresolved IDs are skipped; the remaining ones are still equipped.
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}

		// No longer needed
		Destroy(this);
	}
}
