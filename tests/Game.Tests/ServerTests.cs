/*
 * Runs the game's API helpers against the test GameServer, reading the server's recorded requests,
 * sessions, saves and tokens. Call starts a helper's coroutine on the live SyncDataMananger and
 * waits up to 12 seconds for its callback, and Offline points GAME_SERVER_URL at a server that has
 * stopped. The tests cover user id and invite code per device, signed session ids, syncing and
 * draining change rows, gifts on resume, push token retries, invite codes, a call with the server
 * down, and the promotion gate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests
{
	/// <summary>StartCoroutine(helper.callAPI(...)) on a live component: whether the callback ran, and its reply.</summary>
	static bool Call<T>(TestGame game, Func<Action<T>, IEnumerator> call, out T reply) where T : APIResponse
	{
		T got = null;
		bool done = false;
		game.Find<SyncDataMananger>().StartCoroutine(call(v => { got = v; done = true; }));
		// Returns false if the callback has not run within 12 seconds. In that case reply is left
		// as null.
		done = game.WaitFor(() => done, 12);
		reply = got;
		return done;
	}

	static T Call<T>(TestGame game, Func<Action<T>, IEnumerator> call) where T : APIResponse
	{
		T reply;
		// This overload fails the test unless the callback ran.
		Assert.True(Call(game, call, out reply));
		return reply;
	}

	static APIResponseGetUserID GetUserId(TestGame game, string androidId)
	{
		// Serial and IMEI are fixed, so only the Android id tells devices apart.
		return Call<APIResponseGetUserID>(game, r => APIHelperGetUserID.newInstance().callAPI(androidId, "SERIAL", "IMEI", r));
	}

	/// <summary>Runs the calls while GAME_SERVER_URL points at a server that has stopped.</summary>
	static void Offline(Action calls)
	{
		string url;
		// Starts a server on port 0 and stops it at once, which gives a URL that nothing answers.
		using (GameServer stopped = GameServer.Start(0)) url = stopped.Url;
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
		// The real server's URL is restored even when the calls throw.
		try { calls(); } finally { Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url); }
	}

	internal static Dictionary<string, object> SavedUserInfo { get { return (Dictionary<string, object>)Server.Saved["UserInfo0"]; } }

	[Fact]
	public void EachDeviceGetsItsOwnUserIdAndInviteCode()
	{
		using (var game = FirstRun())
		{
			APIResponseGetUserID first = GetUserId(game, "device-1"), again = GetUserId(game, "device-1"), other = GetUserId(game, "device-2");
			Assert.True(first.isSuccess());
			Assert.Equal(first.getUserID(), again.getUserID());
			Assert.Equal(first.getInviteCode(), again.getInviteCode());
			Assert.NotEqual(first.getUserID(), other.getUserID());
			Assert.NotEqual(first.getInviteCode(), other.getInviteCode());
			// An empty Android id is refused.
			Assert.False(GetUserId(game, "").isSuccess());
		}
	}

	[Fact]
	public void ASignedUserIdGetsASessionThatLaterCallsCarryAndABadSignatureIsRefused()
	{
		using (var game = FirstRun())
		{
			UserDataManager device = UserDataManager.instance;
			string userId = Call<APIResponseGetUserID>(game, r => APIHelperGetUserID.newInstance().callAPI(device.androidId, device.serialNo, device.imei, r)).getUserID();
			// A wrong signature is refused as UNAUTHORIZED, and no session is created.
			APIResponseGetSessionId bad = Call<APIResponseGetSessionId>(game, r => APIHelperGetSessionId.newInstance().callAPI(userId, "0123", r));
			Assert.False(bad.isSuccess());
			Assert.Equal(APIResponseStatus.UNAUTHORIZED, bad.responseStatus);
			Assert.Empty(Server.Sessions);
			// The valid signature is the HMAC of the user id with androidId + imei + serialNo,
			// joined in that order.
			string sig = NetworkUtils.generateHMAC(userId, device.androidId + device.imei + device.serialNo);
			APIResponseGetSessionId good = Call<APIResponseGetSessionId>(game, r => APIHelperGetSessionId.newInstance().callAPI(userId, sig, r));
			Assert.Equal(userId, Server.Sessions[good.getSessionId()]);

			// With a user id and no session, a call first gets a session through APIGetSessionId and then carries it.
			APIGetSessionId.userId = userId;
			// With only a user id set, AddToken first gets a session through APIGetSessionId. That
			// session becomes APIHelper.currentSession and belongs to this user.
			Assert.True(Call<APIResponseAddToken>(game, r => APIHelperAddToken.newInstance().callAPI("token", r)).isSuccess());
			Assert.Equal(userId, Server.Sessions[APIHelper.currentSession]);
			Assert.Equal(userId, Server.Requests.Last().UserId);
		}
	}

	[Fact]
	public void SyncUserDataSendsTheChangedRowsAndDeletesThem()
	{
		using (var game = FirstRun())
		{
			Assert.NotEmpty(SqliteCommands.GetAllData("USER_DATA_CHANGE"));
			game.Do("tap SyncDataMananger.SyncDataLogin");
			game.Wait(1);
			NoExceptions();
			Assert.Equal(1L, SavedUserInfo["soldiers_boost_items"]);
			Assert.Empty(SqliteCommands.GetAllData("USER_DATA_CHANGE"));
		}
	}

	[Fact]
	public void AChangeQueuedWhileOfflineDoesNotOverwriteALaterOne()
	{
		using (var game = FirstRun())
		{
			UserInfoService.currentItemBuy = ItemType.Type5;
			// The 3-item credit is made while offline, so its change row stays queued with a total
			// of 4.
			Offline(() => { game.Do("tap CallbackReceiver.SetItemBuyCoinSuccess 3"); game.Wait(1); });
			Assert.NotEmpty(SqliteCommands.GetAllData("USER_DATA_CHANGE"));
			UserInfoService.UpdateBoostItemCastle(2);
			game.Do("tap SyncDataMananger.SyncDataLogin");
			game.Wait(1);
			// The later update adds 2 more, and the server ends with 1 + 3 + 2 = 6, not the older
			// queued 4.
			Assert.Equal(6L, SavedUserInfo["soldiers_boost_items"]);
		}
	}

	[Fact]
	public void AResumeCreditsNewGiftsOnceAndShowsTheReward()
	{
		using (var game = FirstRun())
		{
			PlayerPrefs.SetString("tutorial", "off");
			game.Do("tap ToppageController.ToMyPage");
			game.Wait(3);
			Assert.Equal("Mypage", game.Scene_);
			// The gift adds three boost items, taking the user from 1 to 4.
			Server.AddGift(5, 3, "100002");
			game.Do("resume");
			game.Wait(1);
			NoExceptions();
			Assert.Equal(4, UserInfoService.GetUserInfo().SoldiersBoostItemNum);
			Assert.Contains("dialogs: UIReward", game.Screen());
			// The gift version seen is stored as "1".
			Assert.Equal("1", PlayerPrefs.GetString("current_gift_verison"));
			game.Do("resume");
			game.Wait(1);
			// A second resume with no new gift leaves the count at 4.
			Assert.Equal(4, UserInfoService.GetUserInfo().SoldiersBoostItemNum);
		}
	}

	[Fact]
	public void PushTokenIsRetriedWhileTheServerIsDownThenSentOnce()
	{
		using (var game = FirstRun())
		{
			PlayerPrefs.SetString("tutorial", "off");
			// The server is down for 30 seconds, and Mypage is still reached.
			Offline(() => { game.Do("tap ToppageController.ToMyPage"); game.Wait(30); });
			Assert.Equal("Mypage", game.Scene_);
			game.Wait(100);
			NoExceptions();
			// Over the next 100 seconds the token is sent exactly once.
			Assert.Equal(new[] { "stand-in-push-token" }, Server.Tokens);
		}
	}

	[Fact]
	public void AKnownInviteCodeGivesItsItemAndAnUnknownOneFails()
	{
		using (var game = FirstRun())
		{
			string code = GetUserId(game, "inviter").getInviteCode();
			APIResponseSendInviteCode known = Call<APIResponseSendInviteCode>(game, r => APIHelperSendInviteCode.newInstance().callAPI(code, r));
			Assert.Equal(GameServer.InviteItemId, known.itemID);
			Assert.Equal(GameServer.InviteItemNum, known.itemNum);
			APIResponseSendInviteCode unknown = Call<APIResponseSendInviteCode>(game, r => APIHelperSendInviteCode.newInstance().callAPI("NOSUCH", r));
			Assert.False(unknown.isSuccess());
			Assert.Equal(APIResponseStatus.PARAM_INVALID, unknown.responseStatus);
			Assert.Equal("unknown invite code", unknown.getErrorMsg());
		}
	}

	[Fact]
	public void WithTheServerDownACallEndsWithNull()
	{
		using (var game = FirstRun())
		{
			// reply starts out non-null, so the null afterwards shows that the callback ran and
			// passed null.
			APIResponseCheckStartUp reply = new APIResponseCheckStartUp();
			Offline(() => reply = Call<APIResponseCheckStartUp>(game, r => APIHelperCheckStartUp.newInstance().callAPI(r)));
			Assert.Null(reply);
		}
	}

	[Fact]
	public void ThePromotionGateDropsGatedCallsWithoutACallback()
	{
		using (var game = FirstRun())
		{
			SDKsOnOffManager.instance.isPromotion = true;
			APIResponseAddToken dropped;
			// With the promotion gate on, the callback never runs and no request reaches the
			// server.
			Assert.False(Call<APIResponseAddToken>(game, r => APIHelperAddToken.newInstance().callAPI("token", r), out dropped));
			Assert.Empty(Server.Requests);
			APIResponseCheckStartUp startUp = Call<APIResponseCheckStartUp>(game, r => APIHelperCheckStartUp.newInstance().callAPI(r));
			// The start-up check still goes through and answers that no update is forced.
			Assert.Equal(false, startUp.data[APIResponse.IS_FORCE_UPDATE]);
		}
	}
}
