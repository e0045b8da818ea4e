/*
 * Drives the GamePlay scene through the Play and Engine helpers. Each test starts from the menu,
 * enters level 1, advances simulated frames or seconds, then checks scene objects, stored
 * PlayerPrefs and the lines in Play.Printed. Play.Enter leaves the level on its hint panel, while
 * the tests that need zombies use Play.Level. Run durations are picked to fall on either side of a
 * timed effect, so changing a delay in the game means moving the matching value here.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The GamePlay scene's jobs (J10-J20) and the rules they rest on, reached from the menu.</summary>
public class LevelTests {

	/// <summary>
	/// Looked up on each read, so it follows the player after a test moves it or reloads the scene.
	/// </summary>
	static Vector3 PlayerAt {
		get { return GameObject.Find("Player").transform.position; }
	}

	/// <summary>
	/// Spawns a bullet turned from from toward at; the bullet then travels on its own.
	/// </summary>
	static GameObject Fire(Vector3 from, Vector3 at) {
		return (GameObject)Object.Instantiate(Scenes.Bullet, from, Quaternion.LookRotation(at - from));
	}

	[Fact]
	public void HintStartsTheLevelAndSpawnsItsZombies() {
		Play.Menu();
		GameUI gui = Play.Enter(1);
		Assert.NotNull(GameObject.Find("GameHint"));
		// Before the hint is dismissed no zombies have spawned, so the count reads 0.
		Assert.EndsWith("Number of Zombies found : 0", gui.Hint.text);
		gui.GamePlayUI("hint");
		Assert.Null(GameObject.Find("GameHint"));
		Assert.True(gui.playerControllerObj.activeSelf);
		Assert.NotNull(GameObject.Find("Level_1"));
		// The player is placed half a unit above the MyPosition marker.
		Assert.Equal(GameObject.FindWithTag("MyPosition").transform.position + new Vector3(0, 0.5f, 0), PlayerAt);
		Assert.True(GameObject.Find("idle0") && GameObject.Find("loiter0") && GameObject.Find("patrol0"));
		// One zombie of each kind per wave, and 9 kills end level 1, i.e. three waves of three.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.Equal("0/9", gui.kills.text);
		// Replay reloads the scene, so GameUI is looked up again; by then the hint counts the 3
		// zombies.
		gui.GamePlayUI("replay");
		Engine.Frames(6);
		Assert.EndsWith("Number of Zombies found : 3", Play.Find<GameUI>("GameUI").Hint.text);
	}

	[Fact]
	public void ZombiesIdleWalkPatrolAndChaseUnlessAPanelShows() {
		Play.Menu();
		GameUI gui = Play.Level(1);
		Enemy idle = Play.Find<Enemy>("idle0"), loiter = Play.Find<Enemy>("loiter0"), patrol = Play.Find<Enemy>("patrol0");
		Vector3 idleAt = idle.transform.position, loiterAt = loiter.transform.position;
		List<int> route = new List<int> { patrol.CurrentIndex };
		// Appends only changes of waypoint index, so route lists visits in order without repeats.
		for (int i = 0; i < 500; i++) {
			Engine.Frame();
			if (route[route.Count - 1] != patrol.CurrentIndex)
				route.Add(patrol.CurrentIndex);
		}
		// Without RandomMovement the patrol walks its waypoints in order from 0.
		Assert.Equal(new int[] { 0, 1, 2 }, route.GetRange(0, 3));
		Assert.Equal(idleAt, idle.transform.position);
		Assert.True(idle.anim.GetBool("Eat"));
		// The loiterer must have closed at least 4 units on the player.
		Assert.True(Vector3.Distance(loiter.transform.position, PlayerAt) < Vector3.Distance(loiterAt, PlayerAt) - 4);
		Assert.True(loiter.anim.GetBool("Walk"));
		// Forced detection makes the idle zombie chase; within 10 seconds it is under 1.5 units
		// away and attacking.
		idle.playerDetected(true);
		Engine.Run(10);
		Assert.True(Vector3.Distance(idle.transform.position, PlayerAt) < 1.5f);
		Assert.True(idle.anim.GetBool("Attack"));
		float health = gui.PlayerHealthValue;
		Assert.True(health < 100);
		// While the game-over panel shows, attacks must not lower health.
		gui.GameOver.SetActive(true);
		Engine.Run(1);
		Assert.Equal(health, gui.PlayerHealthValue);
	}

	[Fact]
	public void RandomPatrolReachesTheLastWaypoint() {
		Play.Menu();
		Play.Level(1);
		Enemy patrol = Play.Find<Enemy>("patrol0");
		patrol.RandomMovement = true;
		HashSet<int> seen = new HashSet<int>();
		// Stops once waypoint 3 is seen; the 6000-frame cap makes a patrol that never gets there
		// fail the assert instead of looping forever.
		for (int i = 0; i < 6000 && !seen.Contains(3); i++) {
			Engine.Frame();
			seen.Add(patrol.CurrentIndex);
		}
		Assert.Contains(3, seen);
	}

	[Fact]
	public void BulletsHitStunAndThenKillAZombie() {
		Play.Menu();
		GameUI gui = Play.Level(1);
		Enemy zombie = Play.Find<Enemy>("loiter0");
		Vector3 at = zombie.transform.position;
		// Fired 1.5 units off along x, the bullet has struck by 0.8 seconds.
		GameObject bullet = Fire(at + new Vector3(1.5f, 0, 0), at);
		Engine.Run(0.8f);
		Assert.Equal(2 - PlayerPrefs.GetFloat("BulletDamage"), zombie.health);
		Assert.True(zombie.anim.GetBool("Damage"));
		Assert.Contains("[Audio] loiter0 plays hit", Play.Printed);
		// Unity's Object bool conversion is false once destroyed, so the bullet still exists just
		// after the hit.
		Assert.True(bullet);
		at = zombie.transform.position;
		// The hit stuns: the zombie stays put for 0.9 seconds and has moved again 0.4 seconds
		// later.
		Engine.Run(0.9f);
		Assert.Equal(at, zombie.transform.position);
		Engine.Run(0.4f);
		Assert.NotEqual(at, zombie.transform.position);
		Assert.False(bullet);
		Play.Forget();
		// From health 20, nineteen bullets in one frame must leave health at BulletDamage without
		// a kill, and each hit is numbered in the log.
		zombie.health = 20;
		for (int i = 0; i < 19; i++)
			Fire(zombie.transform.position, PlayerAt);
		Engine.Frame();
		Assert.Equal(PlayerPrefs.GetFloat("BulletDamage"), zombie.health);
		Assert.Contains("plays hit 1", Play.Printed);
		Assert.Contains("plays hit 2", Play.Printed);
		Assert.Equal(0, gui.killed);
		at = zombie.transform.position;
		// The twentieth bullet kills; the body spawns where the zombie stood, counts one kill and
		// 10 coins, and is removed within 5.1 seconds.
		Fire(at, PlayerAt);
		Engine.Frame();
		Assert.False(zombie);
		GameObject body = GameObject.Find("DeadBody(Clone)");
		Assert.Equal(at, body.transform.position);
		Assert.Equal(1, gui.killed);
		Assert.Equal(10, gui.EarnedCoins);
		Engine.Run(5.1f);
		Assert.False(body);
		// A bullet reaching the player is gone within 0.5 seconds and leaves an impact effect that
		// lasts under 2.1 seconds.
		bullet = Fire(PlayerAt + new Vector3(0, 0, -0.7f), PlayerAt);
		Engine.Run(0.5f);
		Assert.False(bullet);
		GameObject effect = GameObject.Find("BulletEffect(Clone)");
		Assert.NotNull(effect);
		Engine.Run(2.1f);
		Assert.False(effect);
	}

	[Fact]
	public void ArmourTakesDamageBeforeHealthUntilGameOver() {
		Play.Menu();
		// Set before Play.Level so the level starts with 10 armour.
		PlayerPrefs.SetInt("CurrentArmour", 10);
		GameUI gui = Play.Level(1);
		GameNotifications notify = gui.GetComponent<GameNotifications>();
		gui.CoinCounter(30);
		// Armour absorbs hits first: 10 - 4 = 6, then 6 - 8 = -2, and the 2-point excess does not
		// reach health, which stays 100.
		gui.playerhealth(4);
		gui.playerhealth(8);
		Assert.Equal(-2, gui.PlayerArmourValue);
		Assert.Equal(100, gui.PlayerHealthValue);
		Assert.True(gui.damage.gameObject.activeSelf);
		// With armour spent, 70 damage takes health from 100 to 30; only this hit plays the hurt
		// sound.
		gui.playerhealth(70);
		Assert.Equal("30", gui.health.text);
		Assert.Equal(1, Play.Count("plays player hurt"));
		Engine.Run(2.1f);
		Assert.False(gui.damage.gameObject.activeSelf);
		// 15 more leaves 15 health and raises the Health Alert.
		gui.playerhealth(15);
		Assert.Equal(2, Play.Count("plays player hurt"));
		Assert.True(notify.GeneralNotify.activeSelf);
		Assert.Equal("Health Alert!", notify.TitleMsg.text);
		notify.HideHealthNotification();
		Engine.Run(1.1f);
		// The final 15 reaches 0: game over shows and the alert stays hidden.
		gui.playerhealth(15);
		Assert.False(notify.GeneralNotify.activeSelf);
		Assert.True(gui.GameOver.activeSelf);
		// The next hit finds the controller off, the level's 30 coins banked and Level Failed
		// logged once.
		gui.playerhealth(1);
		Assert.False(gui.playerControllerObj.activeSelf);
		Assert.Equal(30, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(1, Play.Count("[Analytics] screen: Level Failed"));
	}

	[Fact]
	public void MedicRestoresHealthOnlyWhenOneIsStored() {
		Play.Menu();
		GameUI gui = Play.Level(1);
		GameNotifications notify = gui.GetComponent<GameNotifications>();
		gui.playerhealth(85);
		// With no medic stored, the action button leaves health at 15 and the alert open.
		notify.ActionButton();
		Engine.Run(1.1f);
		Assert.True(notify.GeneralNotify.activeSelf);
		Assert.Equal(15, gui.PlayerHealthValue);
		// With two medics stored, one is used, health returns to 100 and the alert hides within
		// 1.1 seconds.
		PlayerPrefs.SetInt("CurrentMedic", 2);
		notify.ActionButton();
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentMedic"));
		Assert.Equal("100", gui.health.text);
		Engine.Run(1.1f);
		Assert.False(notify.GeneralNotify.activeSelf);
		gui.playerhealth(85);
		Assert.True(notify.GeneralNotify.activeSelf);
		notify.closeNotify();
		Assert.False(gui.isAlert);
	}

	[Fact]
	public void ReloadNotificationFillsOverReloadSpeedThenCloses() {
		Play.Menu();
		GameNotifications notify = Play.Level(1).GetComponent<GameNotifications>();
		notify.ShowReloadingNotification();
		Assert.True(notify.ReloadingNotify.activeSelf);
		Engine.Run(1);
		// Checked to one decimal place; by 2.2 seconds PopOut is set while the panel still shows,
		// and by 3.2 seconds the panel is off and the bar reset to 0.
		Assert.Equal(1 / PlayerPrefs.GetFloat("ReloadSpeed"), notify.ReloadingBar.fillAmount, 1);
		Engine.Run(1.2f);
		Assert.True(notify.ReloadingNotify.GetComponent<Animator>().GetBool("PopOut"));
		Assert.True(notify.ReloadingNotify.activeSelf);
		Engine.Run(1);
		Assert.False(notify.ReloadingNotify.activeSelf);
		Assert.Equal(0, notify.ReloadingBar.fillAmount);
	}

	[Fact]
	public void WavesRespawnUntilTheLevelIsCompletedAndUnlocksTheNext() {
		Play.Menu();
		GameUI gui = Play.Level(1);
		gui.CoinCounter(40);
		for (int kill = 1; kill <= 9; kill++) {
			gui.KillsCounter();
			// Worked: kills 1-2 give 3 x min(3, 1) = 3 zombies, kills 3-5 give 6, kills 6-9 give
			// 9, so every third kill adds a wave of three until there are three waves.
			Assert.Equal(3 * System.Math.Min(3, 1 + kill / 3), GameObject.FindGameObjectsWithTag("Enemy").Length);
		}
		Assert.Equal("9/9", gui.kills.text);
		// Three seconds after the ninth kill time stops, and TotalCoins becomes 100 + 40 = 140.
		Engine.Run(3);
		Assert.Equal(0, Time.timeScale);
		Assert.True(gui.GameCompleted.activeSelf);
		Assert.Equal("100", gui.LevelCoinsText.text);
		Assert.Equal("40", gui.EarnedCoinsText.text);
		Assert.Equal(140, PlayerPrefs.GetInt("TotalCoins"));
		Assert.Equal(3, PlayerPrefs.GetInt("LevelCompleted"));
		Assert.Contains("[Analytics] screen: Level Up", Play.Printed);
		// Calling it again leaves LevelCompleted at 3.
		gui.SetUnlockLevel();
		Assert.Equal(3, PlayerPrefs.GetInt("LevelCompleted"));
	}

	[Fact]
	public void InLevelButtonsPauseResumeNextReplayAndMenu() {
		Play.Menu();
		GameUI gui = Play.Enter(1);
		// Ignored while the hint panel shows.
		gui.GamePlayUI("pause");
		Assert.False(gui.PauseMenu.activeSelf);
		gui.GamePlayUI("hint");
		gui.GamePlayUI("pause");
		gui.GamePlayUI("pause");
		Assert.True(gui.PauseMenu.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.False(gui.playerControllerObj.activeSelf);
		Assert.Contains("[Ads] Heyzap interstitial shown", Play.Printed);
		gui.GamePlayUI("resume");
		Assert.False(gui.PauseMenu.activeSelf);
		Assert.Equal(1, Time.timeScale);
		// Next stores 2 in Levels and shows the loading bar; six frames later level 2's hint
		// reports 4 zombies.
		gui.GamePlayUI("next");
		Assert.True(GameObject.Find("LaodingBar"));
		Assert.Equal(2, PlayerPrefs.GetInt("Levels"));
		Engine.Frames(6);
		gui = Play.Find<GameUI>("GameUI");
		Assert.EndsWith("Number of Zombies found : 4", gui.Hint.text);
		// Replay must load a fresh scene, so a different GameUI instance is found afterwards.
		gui.GamePlayUI("replay");
		Engine.Frames(6);
		Assert.NotSame(gui, Play.Find<GameUI>("GameUI"));
		Play.Find<GameUI>("GameUI").GamePlayUI("menu");
		Engine.Frames(6);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void PickupsSpinAndAreConsumedOnThePlayersContact() {
		Play.Menu();
		GameUI gui = Play.Level(1);
		GamePlay gp = Play.Find<GamePlay>("GamePlay");
		GameObject booster = GameObject.Find("HealthBooster(Clone)");
		Quaternion turn = booster.transform.rotation;
		Engine.Frame();
		Assert.NotEqual(turn, booster.transform.rotation);
		// With the player on the booster and the other three pickups spawned at the player, one
		// frame consumes all four.
		GameObject.Find("Player").transform.position = booster.transform.position;
		foreach (GameObject pickup in new GameObject[] { gp.shield, gp.cash, gp.ammo })
			Object.Instantiate(pickup, PlayerAt, Quaternion.identity);
		Engine.Frame();
		Assert.False(booster);
		Assert.Null(Object.FindObjectOfType<PickupsPowerUps>());
		Assert.Contains("Health Booster : 25", Play.Printed);
		Assert.Contains("Health Booster : 30", Play.Printed);
		Assert.Contains("Yahoo! Gotta Health-Shield", Play.Printed);
		Assert.Contains("Yahoo! Gotta Cash-Bonus", Play.Printed);
		// The shield gives 10 armour and the cash pickup adds 50 coins.
		Assert.Equal("10", gui.armours.text);
		Assert.Equal(50, gui.EarnedCoins);
		Assert.Equal("50", gui.CurrentCoinsText.text);
	}

	[Fact]
	public void HudDrainsHealthToDeathAndEscapeThenReloads() {
		Play.Menu();
		Play.Level(1);
		GamePlay gp = Play.Find<GamePlay>("GamePlay");
		gp.Points(2);
		gp.Points(3);
		Assert.Equal("5", gp.kills.text);
		// Each call takes 0.04 off the 100-point slider, so 2600 calls (104 points) are enough to
		// reach 0.
		gp.PlayerDamage();
		Assert.Equal(99.96f, gp.hSlider.value, 3);
		// While the player lives, Escape does not reload: the same GamePlay remains.
		Engine.ReleaseKey(KeyCode.Escape);
		Engine.Frames(3);
		Assert.Same(gp, Play.Find<GamePlay>("GamePlay"));
		for (int i = 0; i < 2600; i++)
			gp.PlayerDamage();
		Assert.Equal(0, gp.hSlider.value);
		Assert.Equal(1, PlayerPrefs.GetInt("Dead"));
		Assert.False(gp.PlayerController.activeSelf);
		Assert.Equal(1, Play.Count("GamePlay plays player dead"));
		// After death, Escape reloads the scene and Dead is cleared.
		Engine.ReleaseKey(KeyCode.Escape);
		Engine.Frames(3);
		Assert.NotSame(gp, Play.Find<GamePlay>("GamePlay"));
		Assert.Equal(0, PlayerPrefs.GetInt("Dead"));
	}

	[Fact]
	public void BillboardFacesTheCamera() {
		Play.Menu();
		Play.Enter(1);
		Transform board = GameObject.Find("Billboard").transform, camera = GameObject.FindWithTag("MainCamera").transform;
		// One frame after the camera moves, the board's forward axis, scaled to the camera
		// distance, must land within 0.01 of the offset to the camera.
		camera.position = new Vector3(7, 1, 2);
		Engine.Frame();
		Vector3 toCamera = camera.position - board.position;
		Assert.True(Vector3.Distance(board.forward * toCamera.magnitude, toCamera) < 0.01f);
	}
}
