/*
 * Holds the data for one 680 × 115 row in the refine list. It stores only a slot id and looks up
 * the user's mine slot on every read, so the row always reflects current runtime data. onAction
 * carries row button actions back to whoever built the list.
 */
using UnityEngine;
using System;

public class Jewel_RefinePanel_ListData : ListAreaItemData {

    private int slotId;
    public Action<MineActionType, Data.UserMineSlot> onAction;

    public Jewel_RefinePanel_ListData(int index, int slotId, Action<MineActionType, Data.UserMineSlot> onAction)
    {
        this.index = index;
        this.slotId = slotId;
        this.onAction = onAction;
    }

    public override float GetHeight()
    {
        return 115;
    }

    public override float GetWidth()
    {
        return 680;
    }

    /// <summary>
    /// Returns null when slotId is missing from mineSlotsDict. isEmptySlot is true exactly in that
    /// case.
    /// </summary>
    public Data.UserMineSlot mineSlot
    {
        get
        {
            if (Game.runtimeData.user.mineSlotsDict.ContainsKey(slotId))
            {
                return Game.runtimeData.user.mineSlotsDict[slotId];
            }
            else
            {
                return null;
            }
        }
    }

    public bool isEmptySlot
    {
        get
        {
            if (mineSlot == null)
            {
                return true; //empty
            }
            else
            {
                return false; //not empty
            }

        }
    }
}
