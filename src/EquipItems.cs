/*
 * Runs once at Start. It resolves each configured item ID from the item database, builds a game
 * item with random quality and level, and equips it on this object's equipment component, adding
 * that component if it is missing. It then removes itself.
 */
using UnityEngine;

/// <summary>
/// Given the array of item IDs, will equip the items and then destroy this script.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range with ints excludes the maximum, so quality is one of 0 to 11.
			int itemMax = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem item = InvDatabase.FindByID(itemID);

				if (item != null)
				{
					InvGameItem gi = new InvGameItem(itemID, item);
					gi.quality = (InvGameItem.Quality)Random.Range(0, itemMax);
					gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					eq.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// Runs even when no IDs are set, so the component never stays attached past Start.
		Destroy(this);
	}
}
