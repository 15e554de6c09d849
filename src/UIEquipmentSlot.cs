using UnityEngine;

/// <summary>
/// Item slot specialized to operate specifically as an equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Without equipment the slot shows nothing, and Replace returns the offered item unchanged.
	/// </summary>
	protected override InvGameItem observedItem { get { return equipment != null ? equipment.GetItem(slot) : null; } }

	override protected InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
