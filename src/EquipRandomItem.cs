using UnityEngine;

/// <summary>
/// This script is just for the sake of example. Makes sure that the object has an InvEquipment attached
/// to it and equips a random item on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Use the first database
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int itemMax = 12;

		// Select a random database item ID
		int itemID = Random.Range(0, items.Count);
		InvBaseItem bi = items[itemID];

		// Create a new item of this type
		InvGameItem item = new InvGameItem(itemID, bi);
		// The maximum is excluded, so quality falls in 0 to 11.
		item.quality = (InvGameItem.Quality)Random.Range(0, itemMax);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Replace the item
		equipment.Equip(item);
	}
}
