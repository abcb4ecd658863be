// Menus, buttons, story videos, credits and outside services.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The save callback runs inside boot after PlayerPrefs is cleared and before the game starts,
	/// so the unlocked level 2 is read at startup.
	/// </summary>
	static void title(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, bool twoLevels = false)
	{
		Play.boot(platform: platform, save: () => { if (twoLevels) SaveData.setLevelUnlocked(2); });
		Play.scene("Title");
	}

	[Fact]
	public void TheFirstPlayShowsTheOpeningStoryThenLevelOne()
	{
		title();
		// With only level 1 unlocked, space on the title plays the opening story once and then
		// starts level 1.
		Play.run("key space");
		Play.scene("StoryOpen");
		Play.scene("Game");
		Play.until(() => Play.player != null);
		Assert.Equal(1, GameController.gameLevel);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Play.log.ToString(), @"\[gaf\] play storyOpen"));
	}

	[Fact]
	public void LaterPlaysGoToLevelSelectWhereALevelButtonStartsItsLevel()
	{
		title(twoLevels: true);
		Play.run("click BtnPlay");
		Play.scene("LevelSelect");
		// With two levels unlocked, lvl_3 is locked, so clicking it starts no transition. lvl_2
		// then loads level 2.
		Play.run("click lvl_3");
		Assert.True(Transition.GetInstance() == null);
		Play.run("click lvl_2");
		Play.scene("Game");
		Assert.Equal(2, GameController.gameLevel);
		Assert.NotNull(Play.player);
	}

	[Fact]
	public void TheOpeningStoryFromLevelSelectReturnsThereAndBackGoesToTheTitle()
	{
		title(twoLevels: true);
		Play.gc.gotoLevelSelect();
		Play.scene("LevelSelect");
		Play.run("click BtnVideo_0");
		Play.scene("StoryOpen");
		// Skipping the story goes back to LevelSelect because the story was opened from there, and
		// sceneOverride is back to the value that boot sets.
		Play.run("frames 40", "click SkipButton");
		Play.scene("LevelSelect");
		Assert.Equal(string.Empty, GAFVideo.sceneOverride);
		Play.run("click BtnBack");
		Play.scene("Title");
	}

	[Fact]
	public void TheClosingStoryEndsOnTheCreditsWhichLeadBackToLevelSelect()
	{
		title(twoLevels: true);
		Play.gc.gotoLevelSelect();
		Play.scene("LevelSelect");
		Play.run("click BtnVideo_1");
		Play.scene("StoryClose");
		// The closing story moves on to Credits without any click, and the main music loops at
		// volume 0.8.
		Play.scene("Credits");
		Assert.Equal(Play.gc.CREDITS, Play.gc.state);
		Assert.Contains("[sound] loop main volume 0.8", Play.log.ToString());
		Play.run("click goto_level_select");
		Play.scene("LevelSelect");
	}

	[Fact]
	public void ClicksAreIgnoredWhileCrossPromotionShowsOrAButtonIsHidden()
	{
		title();
		// The first click is blocked by the cross promotion flag and the second by the hidden
		// sprite. The null Transition proves neither one started.
		CrossPromotion.instance.crossPromotionCurrentlyDisplayed = true;
		Play.run("click BtnPlay");
		CrossPromotion.instance.crossPromotionCurrentlyDisplayed = false;
		Play.find("BtnPlay").GetComponent<SpriteRenderer>().enabled = false;
		Play.run("click BtnPlay");
		Assert.True(Transition.GetInstance() == null);
		Play.find("BtnPlay").GetComponent<SpriteRenderer>().enabled = true;
		// After the Play click starts a transition, the DebugButton click in the same run leaves
		// cheats off.
		Play.run("click BtnPlay", "click DebugButton");
		Assert.NotNull(Transition.GetInstance());
		Assert.False(Play.gc.cheatsEnabled);
	}

	[Fact]
	public void OutsideServiceButtonsAskTheirServiceAndPurchasesStayUnpaid()
	{
		title();
		int before = GameServices.tracked.Count;
		// Seven buttons give only five tracked entries. The three publisher buttons write log
		// lines only, which are checked below.
		foreach (string b in new[] { "buttonRalnozo", "BtnAchievements", "BtnInApp", "restore_purchase", "spil_apple", "spil_google", "spil_more_games" })
		{
			Play.run("click " + b);
		}
		Assert.Equal(new[] { "event Cross Promo / more Ralnozo clicked / mobile", "show achievements", "purchase remove ads: refused, unpaid",
			"event In App Purchase / Remove Ads / mobile", "restore purchases: nothing to restore" }, GameServices.tracked.Skip(before));
		// The remove ads purchase is refused as unpaid, so ads stay on.
		Assert.False(AdsManager.instance.AreAdsRemoved());
		string log = Play.log.ToString();
		Assert.Contains("[cross promotion] more games", log);
		Assert.Contains("[publisher] app store link", log);
		Assert.Contains("[publisher] google play link", log);
		Assert.Contains("[publisher] more games", log);
	}

	[Fact]
	public void OnTheWebTheStudioButtonOpensItsPage()
	{
		title(RuntimePlatform.WebGLPlayer);
		// On WebGL the studio button opens a page, and its tracked event ends with the web tag
		// instead of the mobile one.
		Play.run("click buttonRalnozo");
		Assert.Contains("[application] open url https://www.studio.example/mobile/", Play.log.ToString());
		Assert.EndsWith("/ web", GameServices.tracked.Last());
	}
}
