/*
 * Exercises the menu scene: UIManager screen switching, LevelManager's gun browsing, paid
 * upgrades, shop and level locks, LevelProgression's downloaded level design, the loading path
 * into GamePlay, and the ad, analytics and push services, whose effects are read from
 * Play.Printed. Each test starts with Play.Menu and sets the PlayerPrefs it needs before calling a
 * manager, since the managers read and write those stored values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu scene's jobs (J1-J9) and the services (J21-J23), from a new game's menu.</summary>
public class MenuTests {

	[Fact]
	public void NavigationShowsOneScreenAndPopUpAndYesQuits() {
		Play.Menu();
		UIManager ui = Play.Find<UIManager>("UIManager");
		// Play opens the shop on its weapons tab; each later call shows one screen and hides the
		// one it replaces.
		ui.ButtonClick("Play");
		Assert.True(ui.Shop.activeSelf && ui.Weapons.activeSelf);
		Assert.False(ui.MainMenu.activeSelf || ui.CoinScreen.activeSelf);
		ui.ButtonClickStoreMenu("Gernade");
		Assert.True(ui.Grenade.activeSelf);
		Assert.False(ui.Weapons.activeSelf);
		ui.ButtonClickStoreMenu("PlayLevelSelection");
		Assert.True(ui.LevelSelection.activeSelf);
		Assert.False(ui.Shop.activeSelf);
		// Back from level selection returns to the shop on its armour tab.
		ui.BackButton("LevelType");
		Assert.True(ui.Shop.activeSelf && ui.Armour.activeSelf);
		ui.ButtonClick("Setting");
		Assert.True(ui.Settings.activeSelf);
		ui.ButtonClick("SettingBack");
		Assert.True(ui.MainMenu.activeSelf);
		Assert.False(ui.Settings.activeSelf);
		ui.BackButton("Exit");
		Assert.True(ui.Exit.activeSelf);
		Assert.Contains("[Ads] Heyzap interstitial shown", Play.Printed);
		ui.BackButton("No");
		Assert.False(ui.Exit.activeSelf);
		// The warning's Yes opens the store on the coin screen.
		ui.WarningButton("Yes");
		Assert.Equal(UIManager.ShopType.CoinScreen, ui.shoptype);
		Assert.Contains("[Analytics] screen: Store Menu", Play.Printed);
		PlayerPrefs.SetString("xmlLoaded", "Yes");
		// Confirming exit quits and resets xmlLoaded to No.
		ui.BackButton("Yes");
		Assert.True(Engine.quit);
		Assert.Equal("No", PlayerPrefs.GetString("xmlLoaded"));
	}

	[Fact]
	public void LinksOpenFourStoreAddresses() {
		Play.Menu();
		UIManager ui = Play.Find<UIManager>("UIManager");
		foreach (string link in new string[] { "GameOne", "GameTwo", "GameThree", "RateUs" })
			ui.ButtonClick(link);
		// Counting distinct Play Store URLs requires each of the four buttons to open a different
		// page.
		Assert.Equal(4, Play.Printed.Split('\n').Where(l => l.StartsWith("[OpenURL] https://play.google.com/store/apps/details?id=")).Distinct().Count());
	}

	[Fact]
	public void SoundAndMusicFlipTheStoredPreference() {
		Play.Menu();
		UIManager ui = Play.Find<UIManager>("UIManager");
		Assert.True(ui.music.isPlaying);
		// Music stops at once; the toggles reflect the stored preferences a frame later.
		ui.AudioSetting("musics");
		Assert.False(ui.music.isPlaying);
		ui.AudioSetting("sounds");
		Engine.Frame();
		Assert.False(ui.mysound.isOn || ui.mymusic.isOn);
		Play.Forget();
		// With sound off the click is silent; once both are back on, music plays and SettingBack
		// is heard.
		ui.ButtonClick("Setting");
		Assert.DoesNotContain("plays click", Play.Printed);
		ui.AudioSetting("sounds");
		ui.AudioSetting("musics");
		Assert.True(ui.music.isPlaying);
		Engine.Frame();
		Assert.True(ui.mysound.isOn && ui.mymusic.isOn);
		ui.ButtonClick("SettingBack");
		Assert.Contains("[Audio] UIManager plays click", Play.Printed);
	}

	[Fact]
	public void GunBrowsingShowsOneGunAndItsUpgrades() {
		Play.Menu();
		LevelManager lm = Play.Find<LevelManager>("LevelManager");
		PlayerPrefs.SetInt("Gun_1_Damage", 2);
		// At index 0, BackGun stays at 0.
		lm.BackGun();
		Assert.Equal(0, lm.index);
		lm.NextGun();
		lm.NextGun();
		Assert.Equal(1, lm.index);
		Assert.True(lm.Guns[1].activeSelf);
		Assert.False(lm.Guns[0].activeSelf);
		// Bars show tier out of five: damage tier 2 gives 2 / 5 = 0.4, and the unset bullets tier
		// 0 gives 0.
		Assert.Equal(0.4f, lm.Damage.fillAmount, 3);
		Assert.Equal(0f, lm.Bullets.fillAmount);
		// Selecting a gun stores its stats for play: damage from its table at the stored tier,
		// bullets at tier 0.
		Assert.Equal(lm.GunUpgrade[1].DamageValue[2], PlayerPrefs.GetFloat("BulletDamage"));
		Assert.Equal(lm.GunUpgrade[1].DamageValue[2].ToString(), lm.CurrentDamage.text);
		Assert.Equal(lm.GunUpgrade[1].BulletsValue[0], PlayerPrefs.GetInt("Bullets"));
		Assert.Equal(lm.GunUpgrade[1].ClipSizeValue[0].ToString(), lm.CurrentClipSize.text);
		Assert.Equal("02.0 s", lm.CurrentReloadingSpeed.text);
	}

	[Fact]
	public void UpgradesArePaidForUpToTierFive() {
		Play.Menu();
		LevelManager lm = Play.Find<LevelManager>("LevelManager");
		PlayerPrefs.SetInt("TotalCoins", 99);
		// With 99 coins the upgrade is refused and nothing is charged.
		lm.SetUpdateForBullets();
		Assert.Equal(0, lm.GetUpdateForBullets(0));
		Assert.Equal(99, PlayerPrefs.GetInt("TotalCoins"));
		PlayerPrefs.SetInt("TotalCoins", 5000);
		lm.SetUpdateForDamage();
		lm.SetUpdateForClipSize();
		lm.SetUpdateForReloading();
		// The sixth call is refused at tier five; the eight paid upgrades cost 1800 coins in all,
		// and the bullets bar ends full.
		for (int i = 0; i < 6; i++)
			lm.SetUpdateForBullets();
		Assert.Equal(new int[] { 5, 1, 1, 1 }, new int[] { lm.GetUpdateForBullets(0), lm.GetUpdateForDamage(0), lm.GetUpdateForClipSize(0), lm.GetUpdateForReloading(0) });
		Assert.Equal(5000 - 300 - 1500, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(1f, lm.Bullets.fillAmount);
		Assert.Equal(lm.GunUpgrade[0].BulletsValue[5].ToString(), lm.CurrentBullet.text);
	}

	[Fact]
	public void ShopSellsKnownPacksForEnoughCoins() {
		Play.Menu();
		LevelManager lm = Play.Find<LevelManager>("LevelManager");
		PlayerPrefs.SetInt("TotalCoins", 1000);
		// From 1000 coins the bars end at 200 coins, 3 medics, 5 grenades and 50 armour with one
		// armour purchase counted, yet each of the seven calls plays the click.
		lm.MedicPackPurchase(3);
		lm.MedicPackPurchase(4);
		lm.GrenadesPurchase(5);
		lm.ArmoursPurchase(50);
		lm.ArmoursPurchase(25);
		lm.MedicPackPurchase(5);
		lm.GrenadesPurchase(10);
		Assert.Equal(new string[] { "200", "3", "5", "50" }, new string[] { lm.CoinsBar.text, lm.HealthBar.text, lm.GrenadeBar.text, lm.ArmourBar.text });
		Assert.Equal(200, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("ArmourPurchaseCounter"));
		Assert.Equal(7, Play.Count("[Audio] LevelManager plays click"));
	}

	[Fact]
	public void LevelSelectionOpensOnlyUnlockedLevels() {
		Play.Menu();
		LevelManager lm = Play.Find<LevelManager>("LevelManager");
		// A fresh game locks every level but level 1.
		Assert.Equal(new bool[] { false, true, true }, lm.Locker.Select(l => l.activeSelf));
		// Selecting a locked level disables Play; level 1 enables it and shows its title and 9
		// zombies.
		lm.LevelLoad(2);
		Assert.False(lm.play.interactable);
		lm.LevelLoad(1);
		Assert.True(lm.play.interactable);
		Assert.Equal(1, lm.GetCurrentLevel());
		Assert.Equal("Level 1 Search and Kill Zombies", lm.LevelTitle.text);
		Assert.Equal("Zombies 9", lm.LevelDes.text);
		lm.SetLevelStars(2, 3);
		Assert.Equal(3, lm.GetStarsCount(2));
		// With LevelCompleted at 3 and the menu reloaded, level 2 unlocks and lists 12 zombies.
		PlayerPrefs.SetInt("LevelCompleted", 3);
		Application.LoadLevel(0);
		Engine.Frames(2);
		lm = Play.Find<LevelManager>("LevelManager");
		Assert.Equal(new bool[] { false, false, true }, lm.Locker.Select(l => l.activeSelf));
		lm.LevelLoad(2);
		Assert.Equal("Zombies 12", lm.LevelDes.text);
	}

	[Fact]
	public void LevelDesignDownloadsOrFailsWithoutServer() {
		Play.Menu();
		LevelProgression lp = Play.Find<LevelProgression>("LevelProgression");
		Assert.Equal("No", PlayerPrefs.GetString("xmlLoaded"));
		// Emptying a count array and re-running OnEnable forces a download; the per-level sums 3,
		// 4 and 6 match the zombies the level 1 and 2 hints report, and 9 and 12 are three times
		// those.
		lp.Idle_count = new int[0];
		lp.SendMessage("OnEnable");
		Engine.Frames(2);
		Assert.Equal("Yes", PlayerPrefs.GetString("xmlLoaded"));
		Assert.Equal(new int[] { 1, 2, 2 }, lp.Idle_count);
		Assert.Equal(new int[] { 1, 1, 2 }, lp.Loiter_count);
		Assert.Equal(new int[] { 1, 1, 2 }, lp.Patrol_count);
		PlayerPrefs.SetString("xmlLoaded", "No");
		// A free local port makes the request fail; finally restores the host so later tests still
		// reach the server.
		System.Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + Play.FreePort());
		try {
			lp.SendMessage("OnEnable");
			Engine.Frames(2);
		} finally {
			System.Environment.SetEnvironmentVariable("WWW_HOST", Play.Host);
		}
		Assert.Contains("Loading Failed", Play.Printed);
		Assert.Equal("No", PlayerPrefs.GetString("xmlLoaded"));
	}

	[Fact]
	public void PlayShowsTheLoadingBarAndLoadsGamePlay() {
		Play.Menu();
		UIManager ui = Play.Find<UIManager>("UIManager");
		Play.Find<LevelManager>("LevelManager").LevelLoad(1);
		// After two frames the bar is a quarter full, an interstitial shows and the banner is
		// hidden; two frames more and scene 1 is loaded.
		ui.OnLevelPlay();
		Assert.True(ui.LoadingScreen.activeSelf);
		Engine.Frames(2);
		Assert.Equal(0.25f, ui.LoadingBar.fillAmount);
		Assert.Contains("Admob- Showing Interstitial Ad", Play.Printed);
		Assert.Contains("[Ads] AdMob banner hidden", Play.Printed);
		Engine.Frames(2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("GameUI"));
	}

	[Fact]
	public void AdsShowLoadRewardAndStopWithNoAds() {
		Play.Menu();
		GoogleMobileAdsImplement ads = Object.FindObjectOfType<GoogleMobileAdsImplement>();
		// After a restart the banner appears between 1.1 and 1.3 seconds later.
		Engine.Run(1.3f);
		Play.Forget();
		ads.SendMessage("Start");
		Engine.Run(1.1f);
		Assert.DoesNotContain("[Ads] AdMob banner shown", Play.Printed);
		Engine.Run(0.2f);
		Assert.Contains("[Ads] AdMob banner shown", Play.Printed);
		ads.ShowInterstitial();
		// A second interstitial right after the first is not ready; the close callback arrives on
		// the next frame.
		ads.ShowInterstitial();
		Assert.Contains("[Ads] AdMob interstitial shown", Play.Printed);
		Assert.Contains("Admob- Interstitial is not ready yet.", Play.Printed);
		Engine.Frame();
		Assert.Contains("Admob- HandleInterstitialClosed", Play.Printed);
		ads.ShowUnityAds();
		ads.ShowChartboost();
		ads.IncentivizedHeyApp();
		ads.IncentivizedHeyApp();
		Engine.Frame();
		Assert.Contains("[Ads] Unity Ads video shown", Play.Printed);
		Assert.Contains("[Ads] Chartboost interstitial shown", Play.Printed);
		Assert.Contains("[Analytics] screen: HeyZapp Watching Video", Play.Printed);
		Assert.Equal("Heyzapp Call back incentive!", ads.callBack.text);
		// With NoAds set to true, none of these calls logs an ad.
		PlayerPrefs.SetString("NoAds", "true");
		Play.Forget();
		ads.ShowBanner();
		ads.ShowInterstitial();
		ads.ShowUnityAds();
		ads.ShowHeyzApp();
		ads.IncentivizedHeyApp();
		Engine.Frame();
		Assert.DoesNotContain("[Ads]", Play.Printed);
	}

	[Fact]
	public void AnalyticsLogsTheSessionAndScreens() {
		Play.Menu();
		// Session start and the MainMenu screen must be consecutive lines.
		Assert.Contains("[Analytics] session started\n[Analytics] screen: MainMenu", Play.Printed);
		Play.Level(1);
		Assert.Contains("[Analytics] screen: Game Play", Play.Printed);
	}

	[Fact]
	public void MenuRegistersForPushNotifications() {
		Play.Menu();
		Assert.Contains("[OneSignal] registered for push", Play.Printed);
	}
}
