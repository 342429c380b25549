using UnityEngine;
using System.Collections.Generic;

public class SlotManager : MonoBehaviour {

	public enum SLOT_ID
	{
		SLOT_0,
		SLOT_1,
		SLOT_2,
		SLOT_3,
		SLOT_4,
		SLOT_5,
		SLOT_6,
		SLOT_7,
		NONE
	}

	public enum SLOT_SIDE
	{
		LEFT_SIDE,
		RIGHT_SIDE,
		CENTER
	}

	public static SlotManager instance = null;

	// One slot per SLOT_ID, in SLOT_ID order
	public List<Slot> slotList;

	// Always a valid index into slotList: the hiring screen unhighlights it on close
	[HideInInspector]
	public SLOT_ID highlightedSlotId = SLOT_ID.SLOT_0;

	// Player level at which each slot opens
	private int[] slotUnlockLevels = new int[] { 1, 1, 1, 3, 5, 7, 9, 11 };

	// Slot 0 in front, then SLOT 5 SLOT 4 SLOT 3 and SLOT 2 SLOT 1, slots 6 and 7 on the flanks: each turns towards the robot
	private float[] slotRotationYAngles = new float[] { 0f, -10f, 10f, -15f, 0f, 15f, 20f, -20f };

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		CheckForSlotUnlock ();
	}

	public int GetSlotUnlockLevel(SLOT_ID slotId)
	{
		return slotUnlockLevels [(int)slotId];
	}

	public SLOT_ID GetSlotIdFromString(string slotId)
	{
		return (SLOT_ID)System.Enum.Parse (typeof(SLOT_ID), slotId);
	}

	public float GetSlotRotationYAngle(SLOT_ID slotId)
	{
		return slotRotationYAngles [(int)slotId];
	}

	// True when no unlocked slot is free
	public bool AreAllSlotsOccupied()
	{
		for (int i = 0; i < slotList.Count; i++)
		{
			if (slotList [i].IsThisSlotUnLocked () && !slotList [i].IsOccupied ())
			{
				return false;
			}
		}
		return true;
	}

	// Called on every level up: the lock symbols follow the player level
	public void CheckForSlotUnlock()
	{
		for (int i = 0; i < slotList.Count; i++)
		{
			slotList [i].lockSymbol.SetActive (!slotList [i].IsThisSlotUnLocked ());
		}
	}

	// Highlights the slot of the soldier on the hiring screen's page: its own slot when hired, else the free slot it would take.
	// The leader's page (NONE) highlights the leader.
	public void HighlightSlot(SoldiersManager.SOLDIER_ID soldierId)
	{
		if (soldierId == SoldiersManager.SOLDIER_ID.NONE)
		{
			Leader.instance.HighlightSlot ();
			return;
		}
		SLOT_ID slotId = SLOT_ID.NONE;
		if (SoldiersManager.instance.soldiersList [(int)soldierId].IsHired ())
		{
			slotId = SoldiersManager.instance.soldiersList [(int)soldierId].attachedSlotId;
		}
		else
		{
			for (int i = 0; i < slotList.Count; i++)
			{
				if (slotList [i].IsThisSlotUnLocked () && !slotList [i].IsOccupied ())
				{
					slotId = slotList [i].GetSlotId ();
					break;
				}
			}
		}
		if (slotId == SLOT_ID.NONE)
		{
			return;
		}
		highlightedSlotId = slotId;
		slotList [(int)slotId].HighlightSlot ();
	}

	public void UnHighLightSlot()
	{
		for (int i = 0; i < slotList.Count; i++)
		{
			slotList [i].UnHighlightSlot ();
		}
		Leader.instance.UnHighlightSlot ();
	}
}
