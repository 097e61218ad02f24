/*
 * On click, builds a random item from the first inventory database and equips it, skipping when no
 * equipment is set or that database is empty.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Random item
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		// Integer Random.Range excludes its upper bound, so quality is drawn from 0 to 11.
		int qualityCount = 12;

		// Create a new item at random
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Add the equipment
		equipment.Equip(item);
	}
}
