// Stand-in for NGUI's inventory: only the members that EquipItems, EquipRandomItem and UIEquipmentSlot call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Head }

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
}

public class InvGameItem
{
	/// Lowest first.
	public enum Quality { Junk, Poor, Plain, Common, Fine, Good, Great, Rare, Superb, Heroic, Mythic, Divine }

	public Quality quality;
	public int itemLevel;
	public int id;
	public InvBaseItem baseItem;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}

public class InvDatabase : MonoBehaviour
{
	/// The databases in the scene.
	public static List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake() => list.Add(this);
	void OnDisable() => list.Remove(this);

	public static InvBaseItem FindByID(int id) => list.SelectMany(db => db.items).FirstOrDefault(item => item.id == id);
}

public class InvEquipment : MonoBehaviour
{
	private Dictionary<InvBaseItem.Slot, InvGameItem> items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public void Equip(InvGameItem item) => Replace(item.baseItem.slot, item);

	/// Returns what was in the slot; an item of another slot is refused and handed back.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem old = GetItem(slot);
		items[slot] = item;
		return old;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) => items.TryGetValue(slot, out InvGameItem item) ? item : null;
}

public static class NGUITools
{
	/// Both ends included.
	public static int RandomRange(int min, int max) => Random.Range(min, max + 1);
}

public abstract class UIItemSlot : MonoBehaviour
{
	/// The item held by the pointer.
	private static InvGameItem held;
	private InvGameItem shown;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	protected void OnClick() => held = Replace(held);

	protected void Update()
	{
		if (observedItem == shown) return;
		shown = observedItem;
		Debug.Log(gameObject.name + " shows " + (shown == null ? "nothing" : shown.quality + " " + shown.baseItem.name));
	}
}
