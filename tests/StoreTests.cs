/*
 * Checks the store and the value-pack offers from a veteran save, using Paid to switch
 * UnityPurchasing.answerPaid on for the purchases that should go through. Results are read in four
 * places: the iron on screen, GameAnalytics design events for each purchase status, the hired
 * soldiers, and the saved CHOCOLATE_COUNT and LAST_OFFER_PURCHASE_TIME keys.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	/// <summary>The store and the offers. The billing stand-in answers unpaid unless a test switches it.</summary>
	public class StoreTests
	{
		/// <summary>A player at level 8, past the tutorial, with no iron (level gold 240: 9 minions of 10 and the boss's 150).</summary>
		static Play Veteran()
		{
			var play = Play.Named();
			// These keys are written after the first start and take effect through the restart.
			// The events are cleared here, so each test counts only its own.
			PlayerPrefs.SetInt("CURRENT_FTUE_STATE", (int)FTUEManager.FTUE_STATE.FTUE_DONE);
			PlayerPrefs.SetInt("PLAYER_LEVEL", 8);
			GameAnalytics.events.Clear();
			return play.Restart();
		}

		static void Paid(Action act)
		{
			// The paid answer is switched back in finally, so a failing assertion inside act
			// cannot leave later tests answered paid.
			UnityPurchasing.answerPaid = true;
			try
			{
				act();
			}
			finally
			{
				UnityPurchasing.answerPaid = false;
			}
		}

		[Fact]
		public void TheStoreShowsThePacksAndAnUnpaidPurchaseGrantsNothing()
		{
			var play = Veteran();
			play.Do("press MenuController ShowStoreScreen");
			string screen = play.Screen();
			// The rewards shown, 2.4K and 240K, are 10 and 1000 times the level gold of 240.
			Assert.Contains("StorePanel/iap_CoinPack1_Title: irongiants.coinpack0", screen);
			Assert.Contains("StorePanel/iap_CoinPack7_Cost: $6.99", screen);
			Assert.Contains("StorePanel/iap_CoinPack1_RewardDes: 2.4K", screen);
			Assert.Contains("StorePanel/iap_CoinPack7_RewardDes: 240K", screen);

			// Without a paid answer, each press logs a PurchaseFailed event and adds no iron.
			play.Do("press StoreManager IAP_CoinPack1_Pressed", "wait 1", "press StoreManager IAP_CoinPack7_Pressed", "wait 1");
			Assert.Equal(2, GameAnalytics.events.FindAll(e => e == "design:IAP_Purchase_Status:PurchaseFailed").Count);
			Assert.Contains("iron: 0", play.Screen());

			play.Do("press StorePanel StoreCancelPressed", "wait 1");
			Assert.DoesNotContain("StorePanel", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void APressWhileAPurchaseIsInProgressBuysNothingMore()
		{
			var play = Veteran();
			Paid(() =>
			{
				// Pack 2 is pressed while pack 1's purchase is still open and adds nothing, so
				// after the wait the iron is what pack 1 alone gives, 4.8K.
				play.Do("press MenuController ShowStoreScreen", "press StoreManager IAP_CoinPack1_Pressed", "press StoreManager IAP_CoinPack2_Pressed", "wait 1");
				Assert.Contains("iron: 4.8K", play.Screen());
				// Pressed on its own, pack 2 adds 12K, taking the iron from 4.8K to 16.8K.
				play.Do("press StoreManager IAP_CoinPack2_Pressed", "wait 1");
				Assert.Contains("iron: 16.8K", play.Screen());
			});
			play.NoErrors();
		}

		[Fact]
		public void OnAndroidTheReceiptCheckRefusesAndGrantsNothing()
		{
			// On Android, receipt validation refuses both purchases even though billing answers
			// paid.
			Application.platform = RuntimePlatform.Android;
			try
			{
				var play = Veteran();
				Paid(() => play.Do("press MenuController ShowStoreScreen", "press StoreManager IAP_CoinPack7_Pressed", "wait 1",
					"press OffersManager ShowApplableOffer", "press OffersManager BuyPressed_HeavyValuePack", "wait 1"));
				Assert.Equal(2, GameAnalytics.events.FindAll(e => e == "design:IAP_Purchase_Status:ReceiptNotValidated").Count);
				Assert.Contains("iron: 0", play.Screen());
				Assert.False(SoldiersManager.instance.soldiersList[(int)OffersManager.instance.GetRewardedSoldierId()].IsHired());
				// Reading CHOCOLATE_COUNT with a default of 3 passes whether the key is absent or
				// still holds 3.
				Assert.Equal(3, PlayerPrefs.GetInt("CHOCOLATE_COUNT", 3));
				Assert.False(PlayerPrefs.HasKey("LAST_OFFER_PURCHASE_TIME"));
				play.NoErrors();
			}
			finally
			{
				// The platform is put back so that later tests skip the receipt check.
				Application.platform = RuntimePlatform.LinuxPlayer;
			}
		}

		[Fact]
		public void TheOffersButtonShowsTheValuePackAndAPaidPurchaseGrantsIt()
		{
			var play = Veteran();
			Assert.True(Play.Find("offersButton").activeInHierarchy);
			play.Do("press OffersManager ShowApplableOffer");
			SoldiersManager.SOLDIER_ID soldier = OffersManager.instance.GetRewardedSoldierId();
			string screen = play.Screen();
			Assert.Contains("heavyValuePack/heavyOfferPackHeadingText: Heavy Pack", screen);
			Assert.Contains("heavyValuePack/heavyOfferPackDesText: The biggest pack", screen);
			Assert.Contains("heavyValuePack/soldierTitle_Heavy: " + SoldiersManager.instance.soldiersList[(int)soldier].GetTitle(), screen);
			Assert.Contains("heavyValuePack/coinPackText_Heavy: 240K", screen);
			Assert.Contains("heavyValuePack/goldRushCount_Heavy: 10", screen);
			Assert.Contains("heavyValuePack/costText_Heavy: $9.99", screen);

			// Removing the pack closes it without a purchase, and the offer can be shown again.
			play.Do("press OffersManager RemoveHeavyValuePack", "wait 1");
			Assert.DoesNotContain("heavyValuePack", play.Screen());

			play.Do("press OffersManager ShowApplableOffer");
			// The paid heavy pack puts its soldier in slot 5, adds 240K iron with a message and 10
			// to CHOCOLATE_COUNT (3 to 13), stamps LAST_OFFER_PURCHASE_TIME and hides the offers
			// button.
			Paid(() => play.Do("press OffersManager BuyPressed_HeavyValuePack", "wait 1"));
			Assert.DoesNotContain("heavyValuePack", play.Screen());
			Assert.False(Play.Find("offersButton").activeSelf);
			Assert.Equal(soldier, SlotManager.instance.slotList[5].GetAssociatedSoldierId());
			Assert.Contains("iron: 240K", play.Screen());
			Assert.Contains("240K Coins Added", play.Screen());
			Assert.Equal(13, PlayerPrefs.GetInt("CHOCOLATE_COUNT"));
			Assert.True(PlayerPrefs.HasKey("LAST_OFFER_PURCHASE_TIME"));
			play.NoErrors();
		}

		[Fact]
		public void WithEverySoldierUnlockedAndThreeToHireTheMediumPackIsOffered()
		{
			var play = Saved.Start(45, "0");
			Assert.True(Play.Find("offersButton").activeInHierarchy);
			play.Do("press OffersManager ShowApplableOffer");
			Assert.Contains("mediumValuePack/mediumOfferPackHeadingText: Medium Pack", play.Screen());
			play.NoErrors();
		}

		[Fact]
		public void TheOfferComesBackOnlyAfterTheDelayFromThePurchase()
		{
			var play = Veteran();
			play.Do("press OffersManager ShowApplableOffer");
			Paid(() => play.Do("press OffersManager BuyPressed_HeavyValuePack", "wait 1"));
			// Right after the purchase, the offer stays hidden.
			play = play.Restart();
			Assert.False(Play.Find("offersButton").activeSelf);

			// The stored purchase time is moved back: 23 hours is still too soon and 24 hours
			// brings the button back, so the delay is more than 23 and at most 24 hours.
			PlayerPrefs.SetString("LAST_OFFER_PURCHASE_TIME", DateTime.Now.AddHours(-23).ToString());
			play = play.Restart();
			Assert.False(Play.Find("offersButton").activeSelf);

			PlayerPrefs.SetString("LAST_OFFER_PURCHASE_TIME", DateTime.Now.AddHours(-24).ToString());
			play = play.Restart();
			Assert.True(Play.Find("offersButton").activeSelf);
			play.NoErrors();
		}
	}
}
