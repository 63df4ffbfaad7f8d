/*
 * Checks that UserDB and UserData keep a profile across Host.Reset, and how the reply parsers fill
 * it. Values set through UserData methods are read back from a new UserDB. Login, player-data,
 * update and take-over replies are checked on the same UserData object. Malformed, null or empty
 * replies are fed in to show they are ignored without an exception.
 */
using UnityEngine;
using bakumatsu.api;
using Xunit;

public class ProfileTests : GameTest
{
	[Fact]
	public void SavedProfileComesBackFromThePrefsFile()
	{
		UserData user = new UserDB().getUser();
		Assert.True(user.tutorialFlag);
		Assert.Equal("tsv_Opening", user.nowScenarioSheet);
		user.registUser(new JSONObject("{\"userID\":\"u1\",\"friendId\":\"f0\",\"friend_code\":\"f1\"}"));
		user.finishTutorial();
		user.finishPrologue();
		user.setPrimaryDeck(3);
		user.setScenario("tsv_301", "301_02");
		user.setUserName("Ryo");

		// Host.Reset relaunches while the data folder stays, so the new UserDB reads the saved
		// prefs.
		Host.Reset();
		UserData again = new UserDB().getUser();
		Assert.Equal("u1", again.userId);
		Assert.Equal("f1", again.friendCode);
		Assert.True(again.registFlag);
		Assert.False(again.tutorialFlag);
		Assert.False(again.prologueFlag);
		Assert.Equal(3, again.primaryDeckId);
		Assert.Equal("tsv_301", again.nowScenarioSheet);
		Assert.Equal("301_02", again.nextScenarioLabel);
		Assert.Equal("Ryo", again.name);
	}

	[Fact]
	public void RepliesFillTheProfileAndANullReplyIsIgnored()
	{
		UserDB db = new UserDB();
		// Text that is not JSON leaves the user unregistered.
		db.parseRegist(new JSONObject("not json"));
		Assert.False(db.getUser().registFlag);

		// The id passed in wins over the userID in the reply.
		db.parseRegist(new JSONObject("{\"userID\":\"ignored\",\"friend_code\":\"fc\"}"), "given");
		Assert.Equal("given", db.getUser().userId);

		db.parseLogin(new JSONObject("{\"presentBadge\":2,\"inviteCount\":4,\"energy\":\"\",\"stamina\":\"7\",\"inviteCode\":\"INV\",\"loginBonus\":{\"item\":3}}"));
		UserData user = db.getUser();
		Assert.Equal("INV", new UserDB().getUser().inviteCode);

		// In-memory values: the same UserData, not a reload.
		user.loginUser(new JSONObject("{\"presentBadge\":2,\"inviteCount\":4,\"energy\":\"\",\"stamina\":\"7\",\"inviteCode\":\"INV\",\"staminaRecoveryTime\":90,\"loginBonus\":{\"item\":3}}"));
		// An empty energy string reads as 0.
		Assert.Equal(0, user.energy);
		Assert.Equal(7, user.stamina);
		Assert.Equal(3, user.loginBonusItem);
		Assert.Equal(90, user.staminaRecoverTm);

		user.playerData(new JSONObject("{\"friendMax\":30,\"energy\":\"5\"}"));
		Assert.Equal(30, user.friendMax);
		Assert.Equal(5, user.energy);
		Assert.Equal(7, user.stamina);

		user.updateUser(new JSONObject("{\"energy\":\"9\"}"));
		// An update without stamina sets stamina to 0 but leaves staminaRecoverTm at 90.
		Assert.Equal(0, user.stamina);
		Assert.Equal(9, user.energy);
		Assert.Equal(90, user.staminaRecoverTm);

		user.takeOver(new JSONObject("{\"code\":\"TAKE\",\"availableTime\":60}"));
		// An empty take-over reply keeps the earlier code and time.
		user.takeOver(new JSONObject("{}"));
		Assert.Equal("TAKE", user.takeOverCode);
		Assert.Equal(60, user.takeOverAvailableTm);
	}

	[Fact]
	public void UserUpdateReplyIsReadUnderItsFirstKey()
	{
		UserDB db = new UserDB();
		db.parseResponseUser(new JSONObject("{\"user\":{\"stamina\":\"4\",\"energy\":\"6\"}}"));
		Assert.Equal(4, db.getUser().stamina);
		Assert.Equal(6, db.getUser().energy);
		// Null and empty replies only need to parse without throwing.
		db.parseTakeOver(new JSONObject("null"));
		db.parsePlayerData(new JSONObject(""));
	}
}
