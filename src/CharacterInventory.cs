/*
 * Fixed four-slot item store for a character. Picking up an item reparents it under inventoryRoot,
 * puts it in the first empty slot and selects that slot, dropping an item first when all slots are
 * full. Dropping detaches the item at dropHook and moves the selection to the nearest occupied
 * slot at or below the dropped one. Item interactions are offered only after SetCanUse(true).
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class CharacterInventory : CharacterBase
{
    #region CONSTANTS
    private const int MAX_INVENTORY_SIZE = 4;
    #endregion

    #region PUBLIC_FIELDS
    /// <summary>
    /// Kept within 0..3 by SelectItem and the index helpers, though the slot it points at may be
    /// empty.
    /// </summary>
    public int currentItemIndex { get; private set; }

    [HideInInspector]
    public ItemBase[] items = new ItemBase[MAX_INVENTORY_SIZE];

    public Transform inventoryRoot;

    public Transform dropHook;
    #endregion

    #region PRIVATE_FIELDS
    /// <summary>
    /// Defaults to false, so GetAvailableInteraction offers nothing until SetCanUse(true).
    /// </summary>
    private bool canUseItems;
    #endregion

    #region UNITY_LIFETIME
    public override void Init()
    {
        base.Init();

        // Items already placed under inventoryRoot in the scene are registered as if picked up.
        var itemsInChilds = inventoryRoot.GetComponentsInChildren<ItemBase>();
        foreach (var item in itemsInChilds)
        {
            TakeItem(item);
        }
    }
    #endregion

    #region PUBLIC_API
    public void TakeItem(ItemBase pickup)
    {
        AddReplaceItem(pickup);
    }

    private void AddReplaceItem(ItemBase item)
    {
        // When full, frees a slot first: the last slot (the one before it when the current item
        // is there) if the current item is marked undropppable, else the current item.
        if (IsInventoryFull())
        {
            if (GetCurrentItem().undropppable)
            {
                // For example, with the undroppable current item in slot 3, slot 2 is dropped;
                // with it in slot 1, slot 3 is dropped.
                DropItem(currentItemIndex == MAX_INVENTORY_SIZE - 1 ? MAX_INVENTORY_SIZE - 2 : MAX_INVENTORY_SIZE - 1);
            }
            else
            {
                DropCurrentItem();
            }
        }

        EpisodeController.instance.sounds.PlaySoundById("ItemPick");

        item.transform.parent    = inventoryRoot;
        item.transform.localPosition = Vector3.zero;
        item.MarkTaken(this);

        // After a drop from a full inventory the freed slot is the first empty one, so the new
        // item takes the dropped item's place and becomes current.
        int firstFreeIndex = GetFirstFreeIndex();
        items[firstFreeIndex] = item;
        SelectItem(firstFreeIndex);
    }

    public void DropCurrentItem()
    {
        DropItem(currentItemIndex);
    }

    private void DropItem(int id)
    {
        ItemBase item = items[id];
        if (item == null)
        {
            return;
        }

        EpisodeController.instance.sounds.PlaySoundById("ItemDrop");

        item.UnMarkTaken();
        item.transform.parent   = null;
        item.transform.position = dropHook.transform.position;
        items[id]               = null;

        currentItemIndex        = GetNextItem(id);
    }

    public ItemBase GetCurrentItem()
    {
        return items[currentItemIndex];
    }

    public void SelectItem(int newIndex)
    {
        currentItemIndex = Mathf.Clamp(newIndex, 0, MAX_INVENTORY_SIZE - 1);
    }

    public List<Interaction> GetAvailableInteraction()
    {
        if (!canUseItems)
        {
            return new List<Interaction>();
        }

        // When the selected slot is empty this falls back to slot 0; an empty inventory offers
        // nothing.
        if (GetCurrentItem() == null)
        {
            return items[0] == null ? new List<Interaction>() : items[0].GetUseInteractions();
        }
        else
        {
            return GetCurrentItem().GetUseInteractions();
        }
    }

    /// <summary>
    /// Searches downward from index for an occupied slot, then falls back to the lowest occupied
    /// slot, then to 0. With items in slots 0 and 1, dropping slot 3 selects 1; with only slot 2
    /// filled, dropping slot 0 selects 2.
    /// </summary>
    private int GetNextItem(int index)
    {
        int nextIndex = 0;
        bool found = false;

        for (int i = index; i >= 0; i--)
        {
            if (items[i] == null)
            {
                continue;
            }

            found = true;
            nextIndex = i;
            break;
        }

        if (!found)
        {
            nextIndex = GetFirstTakenIndex();
        }

        return nextIndex;
    }

    private int GetFirstTakenIndex()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                return i;
            }
        }

        return 0;
    }

    private int GetFirstFreeIndex()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == null)
            {
                return i;
            }
        }

        // Returns 0 when every slot is taken; AddReplaceItem empties a slot before calling this,
        // so that case does not arise there.
        return 0;
    }

    private bool IsInventoryFull()
    {
        // Counts filled slots, since the array length is always four.
        return items.Count(i => i != null) >= MAX_INVENTORY_SIZE;
    }

    public void SetCanUse(bool newCanUse)
    {
        canUseItems = newCanUse;
    }
    #endregion
}
