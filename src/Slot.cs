/*
 * Represents one place on the field where a hired soldier stands, with its lock, highlight,
 * upgrade-effect and health-bar visuals. Its id is its index in SlotManager.slotList, so list
 * order decides both the id and the player level at which it unlocks. Occupancy is held here,
 * mirrored into the soldier's hired flag and kept in PlayerPrefs.
 */
using UnityEngine;

public class Slot : MonoBehaviour {

	public GameObject deathSymbol;
	public GameObject greenArrow;
	public GameObject lockSymbol;
	public GameObject highlight;
	// Carries SoldierUpgradeEffect, which hides it again
	public GameObject upgradeEffect;
	// Scaled along x by the soldier's health
	public Transform healthFillBar;

	[HideInInspector]
	public SlotManager.SLOT_SIDE slotSide;

	private bool isOccupied;
	private SoldiersManager.SOLDIER_ID associatedSoldierId = SoldiersManager.SOLDIER_ID.NONE;

	void Awake()
	{
		// Robots turn to the side the slot stands on
		if (transform.position.x < 0)
			slotSide = SlotManager.SLOT_SIDE.LEFT_SIDE;
		else if (transform.position.x > 0)
			slotSide = SlotManager.SLOT_SIDE.RIGHT_SIDE;
		else
			slotSide = SlotManager.SLOT_SIDE.CENTER;
	}

	public SlotManager.SLOT_ID GetSlotId()
	{
		return (SlotManager.SLOT_ID)SlotManager.instance.slotList.IndexOf (this);
	}

	public bool IsThisSlotUnLocked()
	{
		return Player.instance.GetPlayerLevel () >= SlotManager.instance.GetSlotUnlockLevel (GetSlotId ());
	}

	public bool IsOccupied()
	{
		return isOccupied;
	}

	// Hires the soldier into this slot or frees it, and saves it as "SLOT_n" + "OccupiedBy" for SoldiersManager.RestoreSoldiersOnField
	public void SetIsOccupied(bool occupied, SoldiersManager.SOLDIER_ID soldierId)
	{
		isOccupied = occupied;
		// The soldier's hired flag follows occupancy; when freeing, soldierId must still name the
		// leaving soldier, since it indexes soldiersList before associatedSoldierId is cleared.
		SoldiersManager.instance.soldiersList [(int)soldierId].SetIsHired (occupied);
		if (occupied)
		{
			associatedSoldierId = soldierId;
			PlayerPrefs.SetString (GetSlotId ().ToString () + "OccupiedBy", SoldiersManager.instance.GetSoldierIdString (soldierId));
		}
		else
		{
			associatedSoldierId = SoldiersManager.SOLDIER_ID.NONE;
			PlayerPrefs.DeleteKey (GetSlotId ().ToString () + "OccupiedBy");
		}
	}

	public SoldiersManager.SOLDIER_ID GetAssociatedSoldierId()
	{
		return associatedSoldierId;
	}

	public Vector3 GetSlotPosition()
	{
		return transform.position;
	}

	public void SetHealthFillBarScale(float scale)
	{
		// Only x changes: a scale of 0.25 shows a quarter-width bar, while y and z stay 1.
		healthFillBar.localScale = new Vector3 (scale, 1f, 1f);
	}

	public void HighlightSlot()
	{
		highlight.SetActive (true);
	}

	public void UnHighlightSlot()
	{
		highlight.SetActive (false);
	}

	public void ShowUpgradeEffect()
	{
		// Switching it off first restarts the effect even if it is still showing.
		upgradeEffect.SetActive (false);
		upgradeEffect.SetActive (true);
	}
}
