using System.Linq;
using UnityEngine;
using Xunit;

//the rules and branches the jobs rest on, grouped by part
public class MissionEndTests : GameTest {

	[Fact]
	public void LoseForScoreAndForPickups() {
		eAds.Reset();
		game.targetScore = 500;
		game.targetPickups = 3;
		End(100, 1);
		Assert.Equal("lose", game.menu);
		Assert.Equal("You need to score: 500\n(you scored 100)\nYou need 3 hint crates\n(you had 1)\n", game.endMessage);
	}

	[Theory]
	[InlineData(6000, 1, "")]
	[InlineData(2000, 3, "Next Star at 4000")]
	[InlineData(1999, 0, "")]
	public void MedalAndNextStarTip(int score, int medal, string tip) {
		End(score);
		Assert.Equal(medal, game.endMedal);
		Assert.Equal(tip, game.endMedalTip);
		Assert.Equal(medal, game.medals[0]);
	}

	[Fact]
	public void HighScoreAndUnlockOnlyOnce() {
		End(3000);
		Assert.True(game.endHighest && game.endUnlocked);
		End(100);
		Assert.False(game.endHighest || game.endUnlocked);
		Assert.Equal(3000, game.scores[0]);
		Assert.Equal(1, game.missions[1]);
	}

	[Fact]
	public void LastMissionUnlocksNothing() {
		game.activeMission = 9;
		End(100);
		Assert.Equal("win", game.menu);
		Assert.False(game.endUnlocked);
		Assert.Equal(0, game.missions[1]);
	}

	[Fact]
	public void NoEndInTheAirOrGrinding() {
		Play("mission1");
		var rider = Find<Boarder>("Boarder");
		foreach (var action in new[] { "inair", "grind" }) {
			rider.myAction = action;
			End(100);
			Assert.Equal(1, game.status);
		}
	}

	[Fact]
	public void FreeRideBestSavedAndRead() {
		Play("freeroam");
		game.gameClock = 0;
		game.missionScore = 700;
		Engine.Frames(61);
		Assert.Equal(700, PlayerPrefs.GetInt("freeroamScore"));
		Play("freeroam");
		Assert.Equal(700, game.bestScore);
	}

	[Fact]
	public void NextWinMenuSkipsEmptyScreens() {
		game.menu = "win";
		game.endMedal = 0;
		game.endHighest = false;
		game.endUnlocked = true;
		game.NextWinMenu();
		Assert.Equal("winUnlocked", game.menu);
		game.NextWinMenu();
		Assert.Equal("winFinal", game.menu);
		game.menu = "win";
		game.endUnlocked = false;
		game.NextWinMenu();
		Assert.Equal("winFinal", game.menu);
	}

	[Fact]
	public void AllGoldGivesTheGoldBonusOnTheTitle() {
		game.medals[3] = 1;
		Assert.False(game.checkGold());
		game.medals = Enumerable.Repeat(1, 10).ToArray();
		Assert.True(game.checkGold());
		game.nextScene("title");
		Engine.Frames(40);
		Assert.Equal("goldbonus", game.menu);
		Assert.Equal(new[] { 10, 10, 1 }, new[] { game.boards[12], game.outfits[12], game.grabs[15] });
	}
}

public class PlayTests : GameTest {

	[Fact]
	public void UntimedKeepsTheBestAndNothingCountsWhileNotPlaying() {
		Play("mission1", false);
		game.updateScore(700);
		game.updateScore(300);
		game.updateScore(900);
		Assert.Equal(900, game.missionScore);
		Assert.True(Printed("sound medal"));
		game.status = 0;
		game.updateScore(5000);
		game.updatePickups(1);
		Assert.Equal(900, game.missionScore);
		Assert.Equal(0, game.missionPickups);
	}

	[Fact]
	public void GraphicsWrapAtOneWithoutShadows() {
		SystemInfo.supportsShadows = false;
		game.UpdateGraphics(-1);
		Assert.Equal(RenderingPath.Forward, Camera.main.renderingPath);
		game.UpdateGraphics(1);
		SystemInfo.supportsShadows = true;
		Assert.Equal(0, game.graphics);
	}

	[Fact]
	public void PadMenusWaitUntilThePadIsReady() {
		game.menu = "title";
		Find<MenuControl>("GameControl").mogaReady = false;
		Input.Press("Select");
		Engine.Frames(1);
		Assert.Equal("title", game.menu);
	}
}

public class StoreTests : GameTest {

	[Fact]
	public void Prices() {
		Assert.Equal("INSTALLED", game.GetPrice("expack1"));
		game.expack1 = 0;
		game.elvoniaValidProducts = new[] { "com.game.expack1" };
		Assert.Equal("LOADING", game.GetPrice("expack1"));
		game.storeStatus = "ready";
		Assert.Equal("LOADING", game.GetPrice("expack1"));
		game.elvoniaPrice = new[] { "0.99" };
		Assert.Equal("0.99", game.GetPrice("expack1"));
	}

	[Fact]
	public void FailedOrCancelledOutsideBuyingIsAnError() {
		game.storeStatus = "ready";
		game.purchaseCancelled("cancelled");
		Assert.Equal("error", game.storeStatus);
		game.storeStatus = "buying";
		game.purchaseCancelled("cancelled");
		Assert.Equal("ready", game.storeStatus);
		game.purchaseFailed("failed");
		Assert.Equal("error", game.storeStatus);
		Assert.Equal("specials", game.menu);
	}

	[Fact]
	public void NoProductsIsAnError() {
		game.storeStatus = "contacting";
		Engine.Frames(1);
		Assert.Equal("error", game.storeStatus);
	}

	[Fact]
	public void ExpansionPackPurchase() {
		game.expack1 = 0;
		game.adsRemoved = 0;
		game.boards[13] = game.outfits[14] = 0;
		game.UnlockPurchase("com.game.expack1");
		Assert.Equal(new[] { 1, 1, 10, 1 }, new[] { PlayerPrefs.GetInt("expack1"), game.adsRemoved, game.boards[13], game.outfits[14] });
		Assert.Equal("outfits", game.menu);
		Assert.Equal(13, Find<MenuControl>("GameControl").outfitID);
	}

	[Fact]
	public void NoInterstitialOrBannerOnceAdsAreRemoved() {
		game.ShowBanner(true);
		game.ShowInterstitial();
		Assert.False(Printed("ad: banner on") || Printed("ad: interstitial"));
	}
}

public class SocialTests : GameTest {

	[Fact]
	public void ProgressClampedAndLiteReportsLess() {
		game.totalStars = 90;
		game.AddAchievements();
		Assert.Equal(100, Social.progress["grp.cs_3star10"]);
		Assert.Equal(100, Social.progress["grp.cs_3star30"]);
		Social.progress.Clear();
		game.lite = true;
		game.totalStars = 3;
		game.AddAchievements();
		Assert.Equal(20, Social.progress["grp.cs_3star10"]);
		Assert.False(Social.progress.ContainsKey("grp.cs_3star20") || Social.progress.ContainsKey("grp.cs_unlock20"));
	}

	[Fact]
	public void NothingReportedWhileSignedOut() {
		game.loginState = "none";
		game.AddAchievements();
		Assert.Empty(Social.progress);
	}

	[Fact]
	public void UnlockOnlyListedRevealedAchievements() {
		Prime31.PlayGameServices.achievementIds = new[] { "a", "b" };
		Prime31.PlayGameServices.achievementStates = new[] { 1, 2 };
		game.GetAchievements();
		Assert.Equal("", game.UnlockAchievementID("b"));
		Assert.Equal("", game.UnlockAchievementID("c"));
		Assert.Equal("a", game.UnlockAchievementID("a"));
		Assert.Equal(new[] { 0, 2 }, Prime31.PlayGameServices.achievementStates);
	}
}

public class SaveSlotTests : GameTest {

	[Fact]
	public void UnlockAllLeavesTheExpansionLockedWithoutIt() {
		game.expack1 = 0;
		game.boards[13] = game.outfits[13] = 0;
		game.grabs[2] = 30;
		game.unlockAll();
		Assert.Equal(new[] { 1, 0, 0, 30, 1 }, new[] { game.boards[12], game.boards[13], game.outfits[13], game.grabs[2], game.grabs[15] });
		Assert.StartsWith("10,1,1,1,1,1,1,1,1,1,1,1,1,0", PlayerPrefs.GetString("slot0_boards"));
	}

	[Fact]
	public void ResetIsSavedAndReadAtTheNextStart() {
		game.buyBoard(2);
		game.resetAll();
		Boot();
		Assert.Equal(new[] { 10, 0, 0 }, new[] { game.boards[0], game.boards[2], game.activeBoard });
	}
}

public class RiderAnimationTests : GameTest {
	Boarder rider;
	Animation animation;

	public RiderAnimationTests() {
		Play("mission1");
		rider = Find<Boarder>("Boarder");
		animation = Find<Animation>("SnowBoarder");
	}

	[Fact]
	public void WipeoutFreezesTicksOneToForty() {
		rider.myAction = "wipeout";
		Engine.Frames(40);
		animation.Stop();
		Engine.Frames(1);
		Assert.False(animation.IsPlaying("wipeout"));
		Engine.Frames(1);
		Assert.True(animation.IsPlaying("wipeout"));
	}

	[Fact]
	public void GrindingInterruptsTheLanding() {
		rider.myAction = "land";
		Engine.Frames(1);
		rider.myAction = "grind";
		Engine.Frames(1);
		Assert.Equal("grind", rider.myAction);
	}

	[Fact]
	public void FiveFramesOfInAirUpAfterAGrab() {
		rider.GetComponent<Rigidbody>().velocity = new Vector3(0, -11, 0);
		rider.myAction = "inair";
		Engine.Frames(32);
		Assert.True(animation.IsPlaying("inair_down"));
		rider.myAction = "grab";
		rider.myGrab = "grab1";
		Engine.Frames(1);
		rider.myAction = "inair";
		Engine.Frames(5);
		Assert.True(animation.IsPlaying("inair_up"));
		Engine.Frames(1);
		Assert.True(animation.IsPlaying("inair_down"));
	}

	[Fact]
	public void InAirUpAfterThirtyFramesAboveFive() {
		rider.GetComponent<Rigidbody>().velocity = new Vector3(0, 6, 0);
		rider.myAction = "inair";
		Engine.Frames(31);
		Assert.True(animation.IsPlaying("inair"));
		Engine.Frames(1);
		Assert.True(animation.IsPlaying("inair_up"));
		rider.GetComponent<Rigidbody>().velocity = new Vector3(0, -10, 0);
		Engine.Frames(1);
		Assert.True(animation.IsPlaying("inair"));
	}
}
