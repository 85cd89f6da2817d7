/*
 * On click, equips one randomly chosen item from the first InvDatabase list onto the assigned
 * equipment, with random quality and level.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		var itemList = InvDatabase.list[0].items;

		if (itemList.Count == 0) return;
		int qualities = 12;

		int index = Random.Range(0, itemList.Count);
		InvBaseItem bi = itemList[index];
		// The list index is passed as the item's ID.
		InvGameItem item = new InvGameItem(index, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualities);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
