/*
 * Decides which of three time-limited offer packs to present, fills that pack's panel, and grants
 * its contents after a purchase. IsAnyOfferApplicable checks the player level and looks for a free
 * unlocked slot. It then tries the heavy, medium and light packs in that order, and the first
 * whose selector finds a soldier sets currentApplicableOffer and rewardedSoldierId.
 * ShowApplableOffer runs the matching Init method, which computes totalLevelCoins and picks
 * rewardedSoldierSlotId, then activates the panel. The matching PurchaseSuccessFul method later
 * spends those same fields, so they must stay unchanged between showing and purchase, and it
 * records the time that CanShowOffer measures the cooldown from.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using IronGiant;
using System;

public class OffersManager : MonoBehaviour {

    /// <summary>
    /// Holds the pack chosen by the last IsAnyOfferApplicable call; NONE means no pack qualified,
    /// and ShowApplableOffer then shows nothing.
    /// </summary>
    private enum APPLICABLE_OFFER : int
    {
        LIGHT_OFFER=0,
        MEDIUM_OFFER=1,
        HEAVY_OFFER=2,
        NONE
    }

	/// <summary>
	/// Each pack's gold-rush count and the factor applied to the current level's gold: for a level
	/// worth 50 gold, the light, medium and heavy packs give 5,000, 10,000 and 50,000 coins.
	/// </summary>
	public const int noOfGoldRush_LightValuePack=2;
	private const int LightValuePackMultiplier=100;

	public const int noOfGoldRush_MediumValuePack=6;
	private const int MediumValuePackMultiplier=200;

	public const int noOfGoldRush_HeavyValuePack=10;
	private const int HeavyValuePackMultiplier=1000;



	// Light Value Pack

	public GameObject lightValuePack;
	public Text costText_Light;
	public Text soldierTitle_Light;
	public Image soldierImage_Light;
	public Text soldierWeapon_Light;
	public Text soldierDPS_Light;
	public Text soldierDamage_Light;
	public Text coinPackText_Light;
	public Text goldRushCount_Light;



	// Medium Value Pack
	public GameObject mediumValuePack;
	public Text costText_Medium;
	public Text soldierTitle_Medium;
	public Image soldierImage_Medium;
	public Text soldierWeapon_Medium;
	public Text soldierDPS_Medium;
	public Text soldierDamage_Medium;
	public Text coinPackText_Medium;
	public Text goldRushCount_Medium;



	// Heavy Value
	public GameObject heavyValuePack;
	public Text costText_Heavy;
	public Text soldierTitle_Heavy;
	public Image soldierImage_Heavy;
	public Text soldierWeapon_Heavy;
	public Text soldierDPS_Heavy;
	public Text soldierDamage_Heavy;
	public Text coinPackText_Heavy;
	public Text goldRushCount_Heavy;



	/// <summary>
	/// Holds the coin reward computed by the last Init call, which the PurchaseSuccessFul methods
	/// grant unchanged; all three packs share it, so showing another pack overwrites it.
	/// </summary>
	private BigInteger totalLevelCoins;
	[HideInInspector]
	public SoldiersManager.SOLDIER_ID rewardedSoldierId=SoldiersManager.SOLDIER_ID.NONE;
	/// <summary>
	/// Holds the slot the rewarded soldier is hired into, chosen by the Init methods.
	/// </summary>
	private SlotManager.SLOT_ID rewardedSoldierSlotId=SlotManager.SLOT_ID.NONE;

	/// <summary>
	/// Set in Awake with no duplicate check, so other scripts reach the last OffersManager that
	/// woke.
	/// </summary>
	public static OffersManager instance=null;

    [HideInInspector]
	public int timeDelayInHoursInOfferAfterPurchase=1;

    public InGamePanel ingamePanel;

    private APPLICABLE_OFFER currentApplicableOffer=APPLICABLE_OFFER.NONE;

    public Text lightOfferPackHeadingText;
	[HideInInspector]
	public string lightOfferPackHeading = string.Empty;

	public Text lightOfferPackDesText;
	[HideInInspector]
	public string lightOfferPackDes=string.Empty;

	public Text mediumOfferPackHeadingText;
	[HideInInspector]
	public string mediumOfferPackHeading = string.Empty;

	public Text mediumOfferPackDesText;
	[HideInInspector]
	public string mediumOfferPackDes=string.Empty;

	public Text heavyOfferPackHeadingText;
	[HideInInspector]
	public string heavyOfferPackHeading = string.Empty;

	public Text heavyOfferPackDesText;
	[HideInInspector]
	public string heavyOfferPackDes=string.Empty;

    /// <summary>
    /// Time of the last pack purchase, saved as text under LAST_OFFER_PURCHASE_TIME.
    /// </summary>
    private System.DateTime lastOfferPurchaseDateTime;

	void Awake()
	{
		instance=this;

		// Parses back the string that SetLastOfferPurchaseDateTime wrote; with no saved purchase,
		// a date far in the past lets CanShowOffer pass on first run.
		if (PlayerPrefs.HasKey ("LAST_OFFER_PURCHASE_TIME")) 
        {
            lastOfferPurchaseDateTime = System.Convert.ToDateTime(PlayerPrefs.GetString("LAST_OFFER_PURCHASE_TIME"));
		} else 
		{
			lastOfferPurchaseDateTime = new System.DateTime (2001, 1, 1);
		}
	}

	public void SetLastOfferPurchaseDateTime()
	{
		// Uses local time, matching the DateTime.Now subtraction in CanShowOffer.
		lastOfferPurchaseDateTime = System.DateTime.Now;
		PlayerPrefs.SetString ("LAST_OFFER_PURCHASE_TIME", lastOfferPurchaseDateTime.ToString ());
	}

	public bool CanShowOffer()
	{
		// Example: after a purchase at 10:00 with a one-hour delay, a check at 10:59 gives about
		// 0.98 hours and returns false, while a check at 11:00 returns true.
		if ((System.DateTime.Now - lastOfferPurchaseDateTime).TotalHours >= timeDelayInHoursInOfferAfterPurchase) {
			return true;
		} else
		{
			return false;
		}
	}

	void Start () {
        
    }


	/// <summary>
	/// Collects soldiers that are neither hired nor dead and already unlocked at the player's
	/// level, in list order, and returns the third from the end; with five candidates that is index
	/// 2. Fewer than three candidates yields NONE, so the light pack needs at least three.
	/// </summary>
	public SoldiersManager.SOLDIER_ID  GetSoldierToReward_LightValuePack()
	{
		
		List<Soldier> list = new List<Soldier> ();


		for (int i = 0; i < SoldiersManager.instance.soldiersList.Count; i++) 
		{
			if (SoldiersManager.instance.soldiersList [i].IsHired () == false 
				&& SoldiersManager.instance.soldiersList [i].IsThisSoldierDead () == false
				&& SoldiersManager.instance.soldiersList [i].GetUnlockAtLevel()<=Player.instance.GetPlayerLevel())
				list.Add (SoldiersManager.instance.soldiersList [i]);
		}

		if (list.Count >= 3) 
		{
			return list [list.Count-1-2].GetId ();
		} else 
		{
			return SoldiersManager.SOLDIER_ID.NONE;
		}
	}

	/// <summary>
	/// Uses the same candidate filter as the light selector and returns one of those candidates at
	/// random, or NONE when there are none.
	/// </summary>
	public SoldiersManager.SOLDIER_ID GetSoldierToReward_MediumValuePack()
	{
		List<Soldier> list = new List<Soldier> ();


		for (int i = 0; i < SoldiersManager.instance.soldiersList.Count; i++) 
		{
			if (SoldiersManager.instance.soldiersList [i].IsThisSoldierDead () ==false
				 && SoldiersManager.instance.soldiersList [i].IsHired () == false 
				 && SoldiersManager.instance.soldiersList [i].GetUnlockAtLevel()<=Player.instance.GetPlayerLevel())
				list.Add (SoldiersManager.instance.soldiersList [i]);
		}

		if (list.Count > 0) 
		{
			return list [UnityEngine.Random.Range (0, list.Count)].GetId ();
		} else 
		{
			return SoldiersManager.SOLDIER_ID.NONE;
		}
	}

	/// <summary>
	/// Reverses the unlock test of the other selectors: candidates are soldiers still locked above
	/// the player's level, not hired and not dead, so this pack offers a soldier early.
	/// Random.Range on ints excludes the upper bound, so the pick is index 0 or 1, or 0 when only
	/// one soldier qualifies.
	/// </summary>
	public SoldiersManager.SOLDIER_ID GetSoldierToReward_HeavyValuePack()
	{
		List<Soldier> list = new List<Soldier> ();


		for (int i = 0; i < SoldiersManager.instance.soldiersList.Count; i++) 
		{
			if (SoldiersManager.instance.soldiersList [i].GetUnlockAtLevel() >Player.instance.GetPlayerLevel()
				 && SoldiersManager.instance.soldiersList [i].IsHired () == false 
				 && SoldiersManager.instance.soldiersList [i].IsThisSoldierDead () == false )
				list.Add (SoldiersManager.instance.soldiersList [i]);
		}
		if (list.Count > 0) 
		{
			return list [UnityEngine.Random.Range (0, Mathf.Min(2,list.Count))].GetId ();
		} else 
		{
			return SoldiersManager.SOLDIER_ID.NONE;
		}
	}

	/// <summary>
	/// Each applicability check stores its selector's result in rewardedSoldierId as a side effect,
	/// and the Init and purchase methods then use that value.
	/// </summary>
	public bool IsLightValuePackApplicable()
	{
		rewardedSoldierId=GetSoldierToReward_LightValuePack () ;
		if (rewardedSoldierId != SoldiersManager.SOLDIER_ID.NONE) 
		{
			return true;
		} else
			return false;
	}

	public bool IsMediumValuePackApplicable()
	{
		rewardedSoldierId=GetSoldierToReward_MediumValuePack () ;

		if (rewardedSoldierId != SoldiersManager.SOLDIER_ID.NONE) 
		{
			return true;
		} else
		{
			return false;
		}
	}

	public bool IsHeavyValuePackApplicable()
	{
		rewardedSoldierId=GetSoldierToReward_HeavyValuePack () ;

		if (rewardedSoldierId != SoldiersManager.SOLDIER_ID.NONE)
			return true;
		else
			return false;
	}

	public SoldiersManager.SOLDIER_ID GetRewardedSoldierId()
	{
		return rewardedSoldierId;
	}

	/// <summary>
	/// Needs rewardedSoldierId to be a real soldier, because it indexes soldiersList with that id;
	/// this assumes each soldier's list position equals its id value.
	/// </summary>
	private void InitLightValuePack()
	{
		lightOfferPackHeadingText.text = lightOfferPackHeading;
		lightOfferPackDesText.text = lightOfferPackDes;

		totalLevelCoins=StoreManager.instance.GetCurrentLevelGold()*(BigInteger)LightValuePackMultiplier;

		goldRushCount_Light.text = noOfGoldRush_LightValuePack.ToString ();
		coinPackText_Light.text = GeneralManager.instance.ConvertBigIntegerToString (totalLevelCoins);
		
		// Every unlocked empty slot overwrites the choice, so the last such slot in slotList wins.
		// If there is none, the previous slot id is kept, which IsAnyOfferApplicable rules out by
		// requiring a free slot.
		for(int i=0;i<SlotManager.instance.slotList.Count;i++)
		{
			if(SlotManager.instance.slotList[i].IsThisSlotUnLocked() && SlotManager.instance.slotList[i].IsOccupied() == false)
			{
				rewardedSoldierSlotId = SlotManager.instance.slotList [i].GetSlotId ();
			}
		}

		soldierImage_Light.sprite = SoldiersManager.instance.GetSoldierPic (rewardedSoldierId).sprite;
		soldierWeapon_Light.text = SoldiersManager.instance.GetWeaponName (rewardedSoldierId);
		soldierDamage_Light.text = GeneralManager.instance.ConvertBigIntegerToString (SoldiersManager.instance.soldiersList [(int)rewardedSoldierId].GetCurrentTapDamageBigInteger ());
		soldierTitle_Light.text = SoldiersManager.instance.soldiersList [(int)rewardedSoldierId].GetTitle ();
		soldierDPS_Light.text = SoldiersManager.instance.soldiersList[(int)rewardedSoldierId].GetDPS_String();

		 
	}

	/// <summary>
	/// Follows the same steps as InitLightValuePack, with the medium panel, multiplier and
	/// gold-rush count.
	/// </summary>
	private void InitMediumValuePack()
	{
		mediumOfferPackHeadingText.text = mediumOfferPackHeading;
		mediumOfferPackDesText.text = mediumOfferPackDes;
		totalLevelCoins=StoreManager.instance.GetCurrentLevelGold()*(BigInteger)MediumValuePackMultiplier;
		goldRushCount_Medium.text=noOfGoldRush_MediumValuePack.ToString();
		    
		coinPackText_Medium.text = GeneralManager.instance.ConvertBigIntegerToString (totalLevelCoins);

		for(int i=0;i<SlotManager.instance.slotList.Count;i++)
		{
			if(SlotManager.instance.slotList[i].IsThisSlotUnLocked() && SlotManager.instance.slotList[i].IsOccupied() == false)
			{
				rewardedSoldierSlotId = SlotManager.instance.slotList [i].GetSlotId ();
			}
		}

		soldierImage_Medium.sprite = SoldiersManager.instance.GetSoldierPic (rewardedSoldierId).sprite;
		soldierWeapon_Medium.text = SoldiersManager.instance.GetWeaponName (rewardedSoldierId);
		soldierDamage_Medium.text = GeneralManager.instance.ConvertBigIntegerToString (SoldiersManager.instance.soldiersList [(int)rewardedSoldierId].GetCurrentTapDamageBigInteger ());
		soldierTitle_Medium.text = SoldiersManager.instance.soldiersList [(int)rewardedSoldierId].GetTitle ();
		soldierDPS_Medium.text = SoldiersManager.instance.soldiersList[(int)rewardedSoldierId].GetDPS_String();



	}

	/// <summary>
	/// Follows the same steps as InitLightValuePack, with the heavy panel, multiplier and gold-rush
	/// count.
	/// </summary>
	private void InitHeavyValuePack()
	{
		heavyOfferPackHeadingText.text = heavyOfferPackHeading;
		heavyOfferPackDesText.text = heavyOfferPackDes;

		totalLevelCoins = StoreManager.instance.GetCurrentLevelGold () * (BigInteger)HeavyValuePackMultiplier;
		goldRushCount_Heavy.text = noOfGoldRush_HeavyValuePack.ToString ();

		coinPackText_Heavy.text = GeneralManager.instance.ConvertBigIntegerToString (totalLevelCoins);


		for(int i=0;i<SlotManager.instance.slotList.Count;i++)
		{
			if(SlotManager.instance.slotList[i].IsThisSlotUnLocked() && SlotManager.instance.slotList[i].IsOccupied() == false)
			{
				rewardedSoldierSlotId = SlotManager.instance.slotList [i].GetSlotId ();
			}
		}

		soldierImage_Heavy.sprite = SoldiersManager.instance.GetSoldierPic (rewardedSoldierId).sprite;
		soldierWeapon_Heavy.text = SoldiersManager.instance.GetWeaponName (rewardedSoldierId);
		soldierDamage_Heavy.text = GeneralManager.instance.ConvertBigIntegerToString (SoldiersManager.instance.soldiersList [(int)rewardedSoldierId].GetCurrentTapDamageBigInteger ());
		soldierTitle_Heavy.text = SoldiersManager.instance.soldiersList [(int)rewardedSoldierId].GetTitle ();
		soldierDPS_Heavy.text = SoldiersManager.instance.soldiersList[(int)rewardedSoldierId].GetDPS_String();
	}

	/// <summary>
	/// Grants what InitLightValuePack prepared: hires rewardedSoldierId into rewardedSoldierSlotId,
	/// adds totalLevelCoins through AddToTotalIron, shows a notification, adds the pack's gold-rush
	/// count to Ability_Chocolate's count and restarts the cooldown.
	/// </summary>
	public void LightValuePackPurchaseSuccessFul()
	{
		SoldiersManager.instance.HireSoldier (rewardedSoldierSlotId, rewardedSoldierId);

		GeneralManager.instance.AddToTotalIron (totalLevelCoins);

		string totalCoinsObtained = GeneralManager.instance.ConvertBigIntegerToString (totalLevelCoins);

		GenericNotification.instance.ShowNotification (totalCoinsObtained + " Coins Added");

        Ability_Chocolate.instance.SetChocolateCount(Ability_Chocolate.instance.GetChocolateCount() + noOfGoldRush_LightValuePack);

        SetLastOfferPurchaseDateTime();
	}

	/// <summary>
	/// Grants the same way as the light pack, using the medium gold-rush count and the coins and
	/// soldier set by InitMediumValuePack.
	/// </summary>
	public void MediumValuePackPurchaseSuccessFul()
	{
		SoldiersManager.instance.HireSoldier (rewardedSoldierSlotId, rewardedSoldierId);

		GeneralManager.instance.AddToTotalIron (totalLevelCoins);

		string totalCoinsObtained = GeneralManager.instance.ConvertBigIntegerToString (totalLevelCoins);

		GenericNotification.instance.ShowNotification (totalCoinsObtained + " Coins Added");

        Ability_Chocolate.instance.SetChocolateCount(Ability_Chocolate.instance.GetChocolateCount() + noOfGoldRush_MediumValuePack);

        SetLastOfferPurchaseDateTime();
    }

	/// <summary>
	/// Grants the same way as the light pack, using the heavy gold-rush count and the values set by
	/// InitHeavyValuePack.
	/// </summary>
	public void HeavyValuePackPurchaseSuccessFul()
	{
		SoldiersManager.instance.HireSoldier (rewardedSoldierSlotId, rewardedSoldierId);

		GeneralManager.instance.AddToTotalIron (totalLevelCoins);

		string totalCoinsObtained = GeneralManager.instance.ConvertBigIntegerToString (totalLevelCoins);

		GenericNotification.instance.ShowNotification (totalCoinsObtained + " Coins Added");

		Ability_Chocolate.instance.SetChocolateCount(Ability_Chocolate.instance.GetChocolateCount()+noOfGoldRush_HeavyValuePack);

        SetLastOfferPurchaseDateTime();
    }

	/// <summary>
	/// Init runs before activation so the texts and sprite are already in place when the panel's
	/// OnEnable slide-in starts.
	/// </summary>
	public void ShowLightValuePack() 
	{
		InitLightValuePack();

        lightValuePack.SetActive(true);
	}

	public void ShowMediumValuePack()
	{
		
		InitMediumValuePack ();

        mediumValuePack.SetActive(true);
    }

	public void ShowHeavyValuePack()
	{
		
		InitHeavyValuePack ();

        heavyValuePack.SetActive(true);
    }

	/// <summary>
	/// The panel deactivates itself once the slide-out ends, not at once.
	/// </summary>
	public void RemoveLightValuePack()
	{
		lightValuePack.GetComponent<PanelMoveInMoveOutAnimation> ().PanelMoveOut ();
	}

	public void RemoveMediumValuePack()
	{
		mediumValuePack.GetComponent<PanelMoveInMoveOutAnimation> ().PanelMoveOut ();
	}

	public void RemoveHeavyValuePack()
	{
		heavyValuePack.GetComponent<PanelMoveInMoveOutAnimation> ().PanelMoveOut ();
	}

	/// <summary>
	/// Starts the store purchase, then closes the panel and the offers button right away; nothing
	/// is granted here, since LightValuePackPurchaseSuccessFul applies the rewards.
	/// </summary>
	public void BuyPressed_LightValuePack()
	{
		StoreManager.instance.IAP_LightValuePack_Pressed ();
		RemoveLightValuePack ();
        ingamePanel.RemoveOffersButton();
    }

	public void BuyPressed_MediumValuePack()
	{
		StoreManager.instance.IAP_MediumValuePack_Pressed ();
		RemoveMediumValuePack ();
        ingamePanel.RemoveOffersButton();
    }

	public void BuyPressed_HeavyValuePack()
	{
		StoreManager.instance.IAP_HeavyValuePack_Pressed ();
		RemoveHeavyValuePack ();
        ingamePanel.RemoveOffersButton();
    }

	void Update () {
        
    }

    /// <summary>
    /// Requires player level 7 or above and at least one unlocked, unoccupied slot, since every
    /// pack hires its soldier into such a slot.
    /// </summary>
    public bool IsAnyOfferApplicable()
    {
		if (Player.instance.GetPlayerLevel () < 7) {
			return false;
		}


			

		bool isEmptySlotPresent=false;
		for (int i = 0; i < SlotManager.instance.slotList.Count; i++) 
		{
			if (SlotManager.instance.slotList [i].IsOccupied () == false && SlotManager.instance.slotList [i].IsThisSlotUnLocked ()) {
				isEmptySlotPresent = true;
			}
		}

		if (!isEmptySlotPresent) {
			return false;
		}



        // Order sets priority: heavy, then medium, then light. Returning on the first success
        // leaves rewardedSoldierId matching currentApplicableOffer; if all fail, rewardedSoldierId
        // ends as NONE from the light check.
        if(IsHeavyValuePackApplicable())
        {
            currentApplicableOffer = APPLICABLE_OFFER.HEAVY_OFFER;
            return true;
        } else
        if(IsMediumValuePackApplicable())
        {
            currentApplicableOffer = APPLICABLE_OFFER.MEDIUM_OFFER;
            return true;
        } else
        if(IsLightValuePackApplicable())
        {
            currentApplicableOffer =APPLICABLE_OFFER.LIGHT_OFFER;
            return true;
        } else
        {
            currentApplicableOffer =APPLICABLE_OFFER.NONE;
            return false;
        }
    }

    /// <summary>
    /// Shows the pack picked by the last IsAnyOfferApplicable call, so that call must come first.
    /// Does nothing while FTUEManager reports the screen locked; the analytics event is still
    /// logged when the choice is NONE.
    /// </summary>
    public void ShowApplableOffer()
    {
		if (FTUEManager.instance.IsScreenLocked ())
			return;

        AnalyticsManager.instance.LogDesignEvent("OffersButtonPressed");

        if (currentApplicableOffer == APPLICABLE_OFFER.HEAVY_OFFER)
        {
            instance.ShowHeavyValuePack();
        } else
        if (currentApplicableOffer == APPLICABLE_OFFER.MEDIUM_OFFER)
        {
            instance.ShowMediumValuePack();
        } else
        if (currentApplicableOffer == APPLICABLE_OFFER.LIGHT_OFFER)
        {
            instance.ShowLightValuePack();
        }
    }
}
