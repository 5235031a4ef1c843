/*
 * Checks buying items in the shop from the tap through the native store calls, server verification
 * and the sync of the new count. The first test is a purchase that is never paid. The second pairs
 * a paid receipt the server refuses, which is kept in BUY_COIN_DATA with nothing credited, with
 * one the server accepts, which credits the items, removes the receipt and sends UserInfo0. The
 * third delivers success and failure through the native callbacks instead. Verifies reads the
 * recorded verify requests under a lock on Server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	/// <summary>The game on Mypage with the shop's buy-items tab open, the promotion gate cleared so a sync reaches the server.</summary>
	static TestGame BuyItemsTab()
	{
		// Starts from a first run, not past the tutorial, which leaves the promotion gate cleared
		// so that syncing reaches the server.
		TestGame game = FirstRun();
		game.Do("tap ToppageController.ToMyPage");
		game.Wait(3);
		Assert.Equal("Mypage", Application.loadedLevelName);
		game.Do("tap ShopController.Show");
		game.Do("tap ShopController.OnBuyItemClicked");
		// Clears the calls made while opening the shop, so each test sees only the calls of its
		// purchase.
		AndroidDevice.Calls.Clear();
		return game;
	}

	static long BoostItems { get { return UserInfoService.GetNumOfBoostItems(ItemType.Type5); } }
	static string[] DeviceCalls { get { return AndroidDevice.Calls.Select(c => c.Method).ToArray(); } }
	static List<GameServer.Request> Verifies { get { lock (Server) return Server.Requests.Where(r => r.Path == APIs.VERIFY_PURCHASE).ToList(); } }

	/// <summary>Taps the pack of that many items: its overlay is up from the tap until an answer hides it.</summary>
	static void Buy(TestGame game, int items = 4)
	{
		// Packs are found by name, "UICoinItem" plus the item count, and the tap is sent to that
		// instance.
		var pack = (UICoinItem)PlayerLoop.FindLive(typeof(UICoinItem), "UICoinItem" + items);
		game.Do("tap UICoinItem.Buy@UICoinItem" + items);
		game.Wait(1);
		// One second after the tap an answer has arrived and the pack's overlay is hidden again.
		Assert.False(pack.blackbolder.activeSelf);
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheCancelNoticeAndCreditsNothing()
	{
		using (var game = BuyItemsTab())
		{
			Buy(game, 15);
			// The native calls run in this order, and the product id passed to buyCoin is "coin15"
			// for the 15-item pack.
			Assert.Equal(new[] { "openIndicator", "isBillingSetupDone", "buyCoin", "hideIndicator" }, DeviceCalls);
			Assert.Equal("coin15", AndroidDevice.Calls[2].Args[0]);
			Assert.Contains("購入がキャンセルされました。", game.Screen());
			Assert.Equal(1, BoostItems);
			// An unpaid purchase sends no verify request and keeps no receipt.
			Assert.Empty(Verifies);
			Assert.Empty(SqliteCommands.GetAllData("BUY_COIN_DATA"));
			NoExceptions();
		}
	}

	[Fact]
	public void APaidPurchaseIsVerifiedCreditedAndSyncedAndAnUnverifiedReceiptIsKept()
	{
		using (var game = BuyItemsTab())
		{
			AndroidDevice.PaidReceipt = "receipt-1";

			// The store took the money but the server does not verify it: an error, nothing credited, the receipt kept.
			Buy(game);
			Assert.True(game.WaitFor(() => Verifies.Count == 1 && game.Screen().Contains("購入に失敗しました。")));
			Assert.Equal("receipt-1", Verifies[0].Params["receipt"]);
			// The verify request sends the user's current item count, 1, together with the
			// receipt.
			Assert.Equal(1L, Convert.ToInt64(Verifies[0].Params["current_num_item"]));
			Assert.Equal(1, BoostItems);
			// A refused receipt is kept under the key "receipt" in BUY_COIN_DATA.
			Assert.Equal("receipt-1", SqliteCommands.GetData("BUY_COIN_DATA", "receipt"));
			Assert.Equal("hideIndicator", DeviceCalls.Last());

			// The server now credits 4 items, so 1 + 4 = 5.
			Server.PaidItems = 4;
			AndroidDevice.PaidReceipt = "receipt-2";
			Buy(game);
			Assert.True(game.WaitFor(() => Server.Saved.ContainsKey("UserInfo0")));
			Assert.Equal("receipt-2", Verifies[1].Params["receipt"]);
			Assert.Contains("アイテムの購入が完了しました。", game.Screen());
			Assert.Equal(5, BoostItems);
			Assert.Equal("x5", GameObject.Find("lblSoldierBoostItemNum").GetComponent<UILabel>().text);
			// After a verified purchase the stored receipt is removed.
			Assert.Empty(SqliteCommands.GetAllData("BUY_COIN_DATA"));
			Assert.Equal(5L, ServerTests.SavedUserInfo["soldiers_boost_items"]);
			// The sync then drains USER_DATA_CHANGE.
			Assert.True(game.WaitFor(() => SqliteCommands.GetAllData("USER_DATA_CHANGE").Count == 0));
			NoExceptions();
		}
	}

	[Fact]
	public void ANativeVerifiedPurchaseReachesTheGameThroughCallbackReceiver()
	{
		using (var game = BuyItemsTab())
		{
			Buy(game);
			// The native side reports a success of 3 items, giving 1 + 3 = 4. The other callbacks
			// hide the indicator and show the success dialog.
			game.Do("tap CallbackReceiver.SetItemBuyCoinSuccess 3");
			game.Do("tap CallbackReceiver.HideIndicator x");
			game.Do("tap CallbackReceiver.ShowDialodBuyCoinSuccess x");
			Assert.True(game.WaitFor(() => Server.Saved.ContainsKey("UserInfo0")));
			Assert.Equal(4, BoostItems);
			Assert.Equal(4L, ServerTests.SavedUserInfo["soldiers_boost_items"]);
			Assert.Contains("アイテムの購入が完了しました。", game.Screen());
			game.Do("tap CallbackReceiver.ShowDialogBuyCoinFailed x");
			Assert.Contains("購入に失敗しました。", game.Screen());
			game.Do("tap CallbackReceiver.SetStrAes x");
			// SetStrAes ends with a set_aes call to the device.
			Assert.Equal("set_aes", DeviceCalls.Last());
			NoExceptions();
		}
	}
}
