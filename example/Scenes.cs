/*
 * Builds the menu and level scenes by hand and registers each builder with Engine under its index
 * and name. Engine runs a builder while it switches scenes, so every load makes fresh objects and
 * rewires them. Scripts get their references through direct field assignments here. Objects passed
 * through MakePrefab leave the world's roots and serve only as Instantiate sources, so the
 * components added to them afterwards end up in every clone. The static Bullet is reassigned each
 * time the level scene is built.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes, as the Unity editor would hold them: every object, name, tag, prefab and Inspector
/// field that the scripts look up. Scene 0 is the menu, scene 1 "GamePlay" a level.
/// </summary>
public static class Scenes {

	/// <summary>The bullet prefab; src/ holds no weapon that fires it.</summary>
	public static GameObject Bullet;

	/// <summary>
	/// This must run before the first LoadLevel, because switching looks the builder up by index.
	/// LoadLevelAsync by name finds the index through the names given here.
	/// </summary>
	public static void Register() {
		Engine.AddScene(0, "Menu", Menu);
		Engine.AddScene(1, "GamePlay", GamePlay);
	}

	/// <summary>
	/// The new object starts as a root, and setting a parent moves it into that parent's children.
	/// The position is set after the parent so it stays relative to the parent. The tag defaults to
	/// GameObject's own default.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, Vector3 at = default(Vector3), string tag = "Untagged") {
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = at;
		return go;
	}

	/// <summary>
	/// A panel made inactive keeps itself and its children out of the world listing, so Find, the
	/// screen listing and Update skip them until a script activates the panel.
	/// </summary>
	static GameObject Panel(string name, GameObject parent, bool active) {
		GameObject go = Obj(name, parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The component always sits on a new object of its own under the parent, so every UI element
	/// can be found by its name.
	/// </summary>
	static T Ui<T>(string name, GameObject parent) where T : Component, new() {
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Every bar starts empty, at a fill of 0.
	/// </summary>
	static Image Bar(string name, GameObject parent) {
		Image image = Ui<Image>(name, parent);
		image.fillAmount = 0;
		return image;
	}

	static void Menu() {
		GameObject canvas = Obj("Canvas", null);
		// The scene has one UIManager, and the LevelManager below reuses its click clip.
		UIManager ui = Obj("UIManager", null).AddComponent<UIManager>();
		ui.gameObject.AddComponent<AudioSource>();
		ui.click = new AudioClip("click");
		ui.music = Obj("Music", null).AddComponent<AudioSource>();
		ui.music.clip = new AudioClip("menu music");
		ui.MainMenu = Panel("MainMenu", canvas, true);
		ui.Shop = Panel("Shop", canvas, false);
		ui.Armour = Panel("Armour", ui.Shop, false);
		ui.CoinScreen = Panel("CoinScreen", ui.Shop, false);
		ui.Weapons = Panel("Weapons", ui.Shop, false);
		ui.Grenade = Panel("Grenade", ui.Shop, false);
		ui.Medic = Panel("Medic", ui.Shop, false);
		ui.LevelSelection = Panel("LevelSelection", canvas, false);
		ui.Settings = Panel("Settings", canvas, false);
		ui.mysound = Ui<Toggle>("SoundToggle", ui.Settings);
		ui.mymusic = Ui<Toggle>("MusicToggle", ui.Settings);
		ui.Exit = Panel("Exit", canvas, false);
		ui.WatchingVideos = Panel("WatchingVideos", canvas, false);
		ui.Warning = Panel("Warning", canvas, false);
		ui.LoadingScreen = Panel("LoadingScreen", canvas, false);
		ui.LoadingBar = Bar("LoadingBar", ui.LoadingScreen);

		LevelManager lm = Obj("LevelManager", null).AddComponent<LevelManager>();
		lm.gameObject.AddComponent<AudioSource>();
		lm.click = ui.click;
		lm.CoinsBar = Ui<Text>("Coins", ui.Shop);
		lm.HealthBar = Ui<Text>("Medics", ui.Shop);
		lm.GrenadeBar = Ui<Text>("Grenades", ui.Shop);
		lm.ArmourBar = Ui<Text>("ArmourValue", ui.Shop);
		// Both gun panels start hidden under Weapons.
		lm.Guns = new GameObject[] { Panel("Rifle", ui.Weapons, false), Panel("Shotgun", ui.Weapons, false) };
		lm.Bullets = Bar("BulletsBar", ui.Weapons);
		lm.CurrentBullet = Ui<Text>("BulletsText", ui.Weapons);
		lm.Damage = Bar("DamageBar", ui.Weapons);
		lm.CurrentDamage = Ui<Text>("DamageText", ui.Weapons);
		lm.ClipSize = Bar("ClipSizeBar", ui.Weapons);
		lm.CurrentClipSize = Ui<Text>("ClipSizeText", ui.Weapons);
		lm.Reloading = Bar("ReloadingBar", ui.Weapons);
		lm.CurrentReloadingSpeed = Ui<Text>("ReloadingText", ui.Weapons);
		// Each gun has five costs per stat, one fewer than the six values that Upgrades gives each
		// stat.
		lm.gunsprice = new LevelManager.GunsPrice[] { Prices(100), Prices(150) };
		lm.GunUpgrade = new LevelManager.GunsUpgrades[] { Upgrades(1), Upgrades(2) };
		lm.LevelTitle = Ui<Text>("LevelTitle", ui.LevelSelection);
		lm.LevelDes = Ui<Text>("LevelDescription", ui.LevelSelection);
		lm.play = Ui<Button>("Play", ui.LevelSelection);
		lm.Locker = new GameObject[] { Obj("Locker1", ui.LevelSelection), Obj("Locker2", ui.LevelSelection), Obj("Locker3", ui.LevelSelection) };
		// The three tiers pair value and cost by index. For example, tier 1 gives 3 medic kits for
		// 250, 50 armour for 350, or 5 grenades for 200.
		lm.MedicKitsValues = new int[] { 1, 3, 5 };
		lm.MedicKitsCost = new int[] { 100, 250, 400 };
		lm.ArmoursValues = new int[] { 25, 50, 100 };
		lm.ArmoursCost = new int[] { 200, 350, 600 };
		lm.GrenadesValues = new int[] { 2, 5, 10 };
		lm.GrenadesCosts = new int[] { 100, 200, 350 };

		LevelProgression lp = Obj("LevelProgression", null).AddComponent<LevelProgression>();
		lp.Zombie_Idle = Zombie("Zombie_Idle", Enemy.Enemies.Idle);
		lp.Zombie_Loiter = Zombie("Zombie_Loiter", Enemy.Enemies.Loiter);
		lp.Zombie_Patrol = Zombie("Zombie_Patrol", Enemy.Enemies.Patrol);
		lp.levels = new GameObject[] { Level(1), Level(2), Level(3) };

		// The ads object carries its callback text and the analytics object as its children.
		GoogleMobileAdsImplement ads = Obj("Ads", null).AddComponent<GoogleMobileAdsImplement>();
		ads.callBack = Ui<Text>("CallBack", ads.gameObject);
		ads.googleAnalyticsObj = Obj("Analytics", ads.gameObject);
		ads.googleAnalyticsObj.AddComponent<GoogleAnalyticsV3>();
	}

	/// <summary>
	/// Each stat costs step times 1 to 5. For example, step 150 gives 150, 300, 450, 600 and 750.
	/// </summary>
	static LevelManager.GunsPrice Prices(int step) {
		return new LevelManager.GunsPrice {
			Bullets = new int[] { step, 2 * step, 3 * step, 4 * step, 5 * step },
			Damage = new int[] { step, 2 * step, 3 * step, 4 * step, 5 * step },
			ClipSize = new int[] { step, 2 * step, 3 * step, 4 * step, 5 * step },
			ReloadingSpeed = new int[] { step, 2 * step, 3 * step, 4 * step, 5 * step }
		};
	}

	/// <summary>
	/// The values scale with the gun number. Gun 2 gives bullets 60 to 160, damage 2 to 4.5 and
	/// clip size 20 to 40. The reload times fall from 2 to 1 for every gun.
	/// </summary>
	static LevelManager.GunsUpgrades Upgrades(int gun) {
		return new LevelManager.GunsUpgrades {
			BulletsValue = new int[] { 30 * gun, 40 * gun, 50 * gun, 60 * gun, 70 * gun, 80 * gun },
			DamageValue = new float[] { gun, gun + 0.5f, gun + 1, gun + 1.5f, gun + 2, gun + 2.5f },
			ClipSizeValue = new int[] { 10 * gun, 12 * gun, 14 * gun, 16 * gun, 18 * gun, 20 * gun },
			ReloadingSpeedValue = new float[] { 2, 1.8f, 1.6f, 1.4f, 1.2f, 1 }
		};
	}

	static GameObject Zombie(string name, Enemy.Enemies type) {
		// The zombie is taken out of the world as soon as it is made, so it never updates itself;
		// only its clones do.
		GameObject zombie = Engine.MakePrefab(Obj(name, null, Vector3.zero, "Enemy"));
		Enemy enemy = zombie.AddComponent<Enemy>();
		enemy.Type = type;
		enemy.anim = zombie.AddComponent<Animator>();
		// The stub agent stops moving once it is within 1 unit of its destination.
		zombie.AddComponent<NavMeshAgent>().stoppingDistance = 1;
		zombie.AddComponent<AudioSource>();
		zombie.AddComponent<Collider>();
		enemy.idle = new string[] { "Eat" };
		enemy.hitReaction = new string[] { "Hit" };
		enemy.hitSounds = new AudioClip[] { new AudioClip("hit 1"), new AudioClip("hit 2") };
		// The dead body is a separate prefab with its own timed destroy script, listed in the
		// zombie's deadbodies.
		GameObject body = Engine.MakePrefab(Obj("DeadBody", null));
		body.AddComponent<destryTimed>();
		body.AddComponent<Animator>();
		enemy.deadbodies = new GameObject[] { body };
		// With health 2 and a reward of 10, each kill is worth 10 coins.
		enemy.health = 2;
		enemy.CoinsRewardOnKilled = 10;
		return zombie;
	}

	/// <summary>The player's marker at the origin, two spawn points a kind, four waypoints far off.</summary>
	static GameObject Level(int n) {
		// Every child position is local to the level root, so a clone placed at (0,0,50) puts
		// IdleSpawn1 at (13,0,60).
		GameObject level = Engine.MakePrefab(Obj("Level" + n, null));
		Obj("MyPosition", level, Vector3.zero, "MyPosition");
		// The loop makes two spawn points of each kind. Idle spawns sit at (10,0,10) and
		// (13,0,10), loiter spawns at (-8,0,0) and (-8,0,3), and patrol spawns at (0,0,15) and
		// (3,0,15).
		for (int i = 0; i < 2; i++) {
			Obj("IdleSpawn" + i, level, new Vector3(10 + 3 * i, 0, 10), "sp_idle");
			Obj("LoiterSpawn" + i, level, new Vector3(-8, 0, 3 * i), "sp_loiter");
			Obj("PatrolSpawn" + i, level, new Vector3(3 * i, 0, 15), "sp_patrol");
		}
		// The four "way" points are the corners of a 10 by 10 square, running from (-5,0,10) to
		// (5,0,20).
		Obj("Way0", level, new Vector3(-5, 0, 10), "way");
		Obj("Way1", level, new Vector3(5, 0, 10), "way");
		Obj("Way2", level, new Vector3(5, 0, 20), "way");
		Obj("Way3", level, new Vector3(-5, 0, 20), "way");
		return level;
	}

	static void GamePlay() {
		GameObject canvas = Obj("Canvas", null);
		GameObject controller = Obj("GameUI", null);
		// GameUI and GameNotifications share the controller object and its one AudioSource.
		GameUI gui = controller.AddComponent<GameUI>();
		GameNotifications notify = controller.AddComponent<GameNotifications>();
		controller.AddComponent<AudioSource>();
		gui.click = new AudioClip("click");
		gui.playerDmgSound = new AudioClip("player hurt");
		gui.playerDeadSound = new AudioClip("player dead");
		gui.LevelsCoins = new int[] { 100, 150, 200 };
		gui.PauseMenu = Panel("PauseMenu", canvas, false);
		gui.GameOver = Panel("GameOver", canvas, false);
		gui.GameCompleted = Panel("GameCompleted", canvas, false);
		gui.LevelCoinsText = Ui<Text>("LevelCoins", gui.GameCompleted);
		gui.EarnedCoinsText = Ui<Text>("EarnedCoins", gui.GameCompleted);
		// The loading bar sits inside a hidden panel, so it shows only once that panel is
		// activated.
		gui.loadingbar = Bar("loadingbar", Panel("LaodingBar", canvas, false));
		gui.damage = Ui<Image>("Damage", canvas);
		// The damage image starts hidden.
		gui.damage.gameObject.SetActive(false);
		// The hint text is nested as GameHint, HintFrame, HintBody and then Hint, all under the
		// canvas.
		gui.Hint = Ui<Text>("Hint", Obj("HintBody", Obj("HintFrame", Obj("GameHint", canvas))));
		GameObject hud = Obj("HUD", canvas);
		gui.kills = Ui<Text>("Kills", hud);
		gui.armours = Ui<Text>("Armour", hud);
		gui.health = Ui<Text>("Health", hud);
		gui.CurrentCoinsText = Ui<Text>("Coins", hud);
		gui.playerControllerObj = Obj("Controls", canvas);
		notify.GeneralNotify = Panel("GeneralNotify", canvas, false);
		notify.GeneralNotify.AddComponent<Animator>();
		notify.TitleMsg = Ui<Text>("Title", notify.GeneralNotify);
		notify.NotifyMsg = Ui<Text>("Message", notify.GeneralNotify);
		notify.buttonText = Ui<Text>("ButtonText", notify.GeneralNotify);
		notify.ReloadingNotify = Panel("ReloadingNotify", canvas, false);
		notify.ReloadingNotify.AddComponent<Animator>();
		notify.ReloadingBar = Bar("ReloadingBar", notify.ReloadingNotify);

		// The player root is tagged MyPlayer. Its child PlayerBody, tagged Player, holds the
		// collider, a sphere of radius 0.5 at the origin.
		GameObject player = Obj("Player", null, Vector3.zero, "MyPlayer");
		player.AddComponent<HeroCtrl>();
		Obj("PlayerBody", player, Vector3.zero, "Player").AddComponent<Collider>();
		Obj("MainCamera", null, new Vector3(0, 5, -10), "MainCamera");

		// The GamePlay script shares the HUD object with GameUI's texts and adds its own kill and
		// health texts.
		GameObject gameplay = Obj("GamePlay", null, Vector3.zero, "GamePlay");
		GamePlay gp = gameplay.AddComponent<GamePlay>();
		gameplay.AddComponent<AudioSource>();
		gp.kills = Ui<Text>("HudKills", hud);
		gp.PlayerHealthText = Ui<Text>("HudHealth", hud);
		gp.hSlider = Ui<Slider>("HealthSlider", hud);
		// The health slider starts full, at 100.
		gp.hSlider.value = 100;
		// GamePlay gets the same controls object and death sound as GameUI.
		gp.PlayerController = gui.playerControllerObj;
		gp.playerDeadsound = gui.playerDeadSound;
		// The idle spot prefab sits at (3,0,3).
		gp.idle = Engine.MakePrefab(Obj("IdleSpot", null, new Vector3(3, 0, 3)));
		gp.hBooster = Pickup("HealthBooster", PickupsPowerUps.PickUps.HealthBooster, 25);
		gp.shield = Pickup("Shield", PickupsPowerUps.PickUps.Shield, 10);
		gp.ammo = Pickup("Ammo", PickupsPowerUps.PickUps.Ammos, 30);
		gp.cash = Pickup("Cash", PickupsPowerUps.PickUps.Money, 50);

		Obj("Billboard", null, new Vector3(0, 2, 5)).AddComponent<LookAt>();
		Obj("GoogleAnalytics", null).AddComponent<GoogleAnalyticsV3>();

		// The bullet prefab is tagged Finish and carries an effect prefab of its own.
		Bullet = Engine.MakePrefab(Obj("Bullet", null, Vector3.zero, "Finish"));
		Bullet.AddComponent<MyBullet>().Effect = Engine.MakePrefab(Obj("BulletEffect", null));
		Collider trigger = Bullet.AddComponent<Collider>();
		// As a trigger of radius 0.1, the bullet meets a default 0.5 collider once their centres
		// are 0.6 apart or closer, which raises OnTriggerEnter and not OnCollisionEnter.
		trigger.isTrigger = true;
		trigger.radius = 0.1f;
	}

	static GameObject Pickup(string name, PickupsPowerUps.PickUps type, int value) {
		GameObject pickup = Engine.MakePrefab(Obj(name, null));
		PickupsPowerUps p = pickup.AddComponent<PickupsPowerUps>();
		p.PickUpType = type;
		// All four value fields get the same number, whatever the pickup type.
		p.healthBoosterValue = p.shieldValue = p.ammoValue = p.moneyValue = value;
		pickup.AddComponent<Collider>();
		return pickup;
	}
}
