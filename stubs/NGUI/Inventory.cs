// Stand-in for NGUI's inventory example (InvBaseItem, InvGameItem, InvDatabase, InvEquipment,
// UIItemSlot; NGUI is not available here): item templates in databases, items made from them,
// and equipment holding one item per slot.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

    public int id16;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

[System.Serializable]
public class InvGameItem
{
    public enum Quality
    {
        Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary,
        _LastDoNotUse,
    }

    [SerializeField] int mBaseItemID = 0;
    [System.NonSerialized] InvBaseItem mBaseItem;

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

    public int baseItemID { get { return mBaseItemID; } }

    public InvBaseItem baseItem
    {
        get
        {
            if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(baseItemID);
            return mBaseItem;
        }
    }
}

/// <summary>Item templates; an item's 32-bit id is (databaseID << 16) | id16.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public int databaseID = 0;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    /// <summary>The enabled databases.</summary>
    public static InvDatabase[] list { get { return mList.ToArray(); } }

    protected virtual void OnEnable() { mList.Add(this); }
    protected virtual void OnDisable() { mList.Remove(this); }

    InvBaseItem GetItem(int id16)
    {
        foreach (InvBaseItem item in items) if (item != null && item.id16 == id16) return item;
        return null;
    }

    static InvDatabase GetDatabase(int dbID)
    {
        foreach (InvDatabase db in mList) if (db.databaseID == dbID) return db;
        return null;
    }

    public static InvBaseItem FindByID(int id32)
    {
        InvDatabase db = GetDatabase((id32 >> 16) & 0xFFFF);
        return db != null ? db.GetItem(id32 & 0xFFFF) : null;
    }
}

/// <summary>One item per slot.</summary>
public class InvEquipment : MonoBehaviour
{
    [System.NonSerialized] InvGameItem[] mItems;

    /// <summary>Puts item (or nothing) into slot and returns what was there. An item made for
    /// another slot is refused: it is handed back.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvBaseItem baseItem = item != null ? item.baseItem : null;
        if (slot == InvBaseItem.Slot.None || slot >= InvBaseItem.Slot._LastDoNotUse) return item;
        if (baseItem != null && baseItem.slot != slot) return item;

        if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
        int i = (int)slot - 1;
        InvGameItem prev = mItems[i];
        mItems[i] = item;
        return prev;
    }

    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null) return null;
        InvBaseItem baseItem = item.baseItem;
        return baseItem != null ? Replace(baseItem.slot, item) : item;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        if (slot == InvBaseItem.Slot.None || mItems == null) return null;
        int i = (int)slot - 1;
        return i < mItems.Length ? mItems[i] : null;
    }
}

/// <summary>A slot showing an item.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);
}
