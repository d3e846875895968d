// Stand-in for NGUI's inventory example classes (InvBaseItem, InvGameItem, InvDatabase,
// InvEquipment, UIItemSlot, UIItemStorage) that the game's UIStorageSlot, UIEquipmentSlot,
// InvAttachmentPoint, EquipItems and EquipRandomItem build on: item kinds in databases, items
// stored in numbered slots or worn in equipment slots. Written from those callers.
using System.Collections.Generic;
using UnityEngine;

// The kind of an item, as a database lists it.
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id16;
	public string name = "";
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public UIAtlas iconAtlas;
	public string iconName = "";
}

// One item a player holds: a kind, a quality and a level.
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	InvBaseItem mBaseItem;

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem (int id, InvBaseItem bi)
	{
		mBaseItem = bi;
	}

	public InvBaseItem baseItem { get { return mBaseItem; } }
	public string name { get { return mBaseItem != null ? quality + " " + mBaseItem.name : null; } }
}

// A list of item kinds; every enabled database is in `list`.
public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> mList = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return mList.ToArray(); } }

	void OnEnable () { mList.Add(this); }
	void OnDisable () { mList.Remove(this); }

	// The kind whose id16 matches, in any database.
	public static InvBaseItem FindByID (int id)
	{
		foreach (InvDatabase db in mList)
			foreach (InvBaseItem item in db.items)
				if (item.id16 == id) return item;
		return null;
	}
}

// What a character wears, one item per slot.
public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;

	// Puts the item into its slot and returns what was there; a null item empties the slot.
	public InvGameItem Replace (InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = (item != null) ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || (baseItem != null && baseItem.slot != slot)) return item;

		if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot.Trinket];
		InvGameItem prev = mItems[(int)slot - 1];
		mItems[(int)slot - 1] = item;
		return prev;
	}

	public InvGameItem Equip (InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	public InvGameItem GetItem (InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None || mItems == null) return null;
		return mItems[(int)slot - 1];
	}
}

// Items kept in numbered slots.
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem (int slot) { return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null; }

	// Stores the item in the slot and returns what was there; a slot past maxItemCount keeps
	// nothing and hands the item back.
	public InvGameItem Replace (int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}

// A slot on screen: it shows the item it observes, and a click swaps that item with the one the
// cursor carries.
public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace (InvGameItem item);

	void OnClick ()
	{
		mDraggedItem = Replace(mDraggedItem);
		if (mDraggedItem == null) UICursor.Clear();
		else { UICursor.atlas = mDraggedItem.baseItem.iconAtlas; UICursor.spriteName = mDraggedItem.baseItem.iconName; }
	}

	void Update ()
	{
		InvGameItem item = observedItem;
		if (label != null) label.text = item != null ? item.name : "";
		if (icon != null)
		{
			icon.enabled = item != null && item.baseItem.iconAtlas != null;
			if (item != null) { icon.atlas = item.baseItem.iconAtlas; icon.spriteName = item.baseItem.iconName; }
		}
	}
}
