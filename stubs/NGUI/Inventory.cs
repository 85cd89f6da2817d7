// Replacement of NGUI's inventory example classes (outside code, not in this project): item
// databases, the items made from them, the equipment that keeps them, and NGUITools.RandomRange.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public string name;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Worn, Plain, Sturdy, Fine, Polished, Superior, Rare, Masterwork, Enchanted, Epic, Legendary }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}

// Every enabled database is in list; an item's ID is its place in its database's items.
public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase database in list) if (id >= 0 && id < database.items.Count) return database.items[id];
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	public void Equip(InvGameItem item) { equippedItems.Add(item); }
}

public static class NGUITools
{
	// Both ends can come out.
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}
