/*
 * Drives the menu UI by switching GameObject panels on and off, playing click sounds, keeping
 * audio toggles in step with stored preferences, and starting the gameplay scene load. Button
 * handlers set the currentscreen, popups and shoptype fields. They then apply them in a fixed
 * order through ShowScreen, ShowPopUp and ShowShop, each of which hides its group of panels before
 * enabling one. Sound and music preferences are stored as ints: 1 means off, and 0, which is also
 * what a missing key returns, means on. Start needs a GoogleMobileAdsImplement and a
 * GoogleAnalyticsV3 in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {


	/// <summary>
	/// Top-level panel chosen by ShowScreen; after any ShowScreen call with one of these values,
	/// only that panel of the four is active.
	/// </summary>
	public enum CurrentScreen{

		MainMenu,
		Shop,
		LevelSelection,
		Setting,
	
	}


	/// <summary>
	/// none hides every popup without showing one.
	/// </summary>
	public enum PopUps
	{
		none,
		Exit,
		WatchingVideo,
		Warning	
		
	}
	
	
	/// <summary>
	/// none, like any value without its own branch in ShowShop, hides every shop sub-panel.
	/// </summary>
	public enum ShopType
	{
		none,
		Armour,
		CoinScreen,
		Medic,
		Grenade,
		Weapons,
		
	}
	


	public enum GameMode
	{
		Easy,
		Medium,
		Hard
		
	}


	public GameObject MainMenu;
	public GameObject Shop;

	public GameObject Armour;
	public GameObject CoinScreen;
	public GameObject Weapons;
	public GameObject Grenade;
	public GameObject Medic;

	public GameObject LevelSelection;
	public GameObject Settings;

	public GameObject Exit;
	
	public GameObject WatchingVideos;

	public GameObject Warning;

	public GameObject LoadingScreen;
	public Image LoadingBar;

	/// <summary>
	/// Assigned by OnLevelPlay and read by Update only while load is true.
	/// </summary>
	AsyncOperation asyn_Op;

	public CurrentScreen currentscreen;

	public PopUps popups;

	public ShopType shoptype;
	public GameMode gameMode;

	/// <summary>
	/// Overwritten in Start with the instance found in the scene, so an Inspector value is
	/// replaced.
	/// </summary>
	public GoogleMobileAdsImplement ads;
	public GoogleAnalyticsV3 ana;

	public AudioClip click;
	public AudioSource music;

	public Toggle mysound;
	public Toggle mymusic;

	/// <summary>
	/// Keeps Update from reading asyn_Op before OnLevelPlay has assigned it.
	/// </summary>
	bool load;

	void ClickUp()
	{
		print("Sound");
		// A value of 1 mutes the click; any other value, including a missing key, plays it once
		// through this object's AudioSource.
		if (PlayerPrefs.GetInt("sounds") == 1) {
			return;
		} else {
			
			audio.PlayOneShot (click);
		}
	
	}


	void Awake()
	{

		// AudioSetting also calls this after a music toggle, so this is the one place that starts
		// or stops the music.
		if (PlayerPrefs.GetInt ("musics") == 1) {
			music.Stop ();
		}
		else{
			
			music.Play();
		}
	}


	void Start () 
	{
	
		ShowScreen (CurrentScreen.MainMenu);
		load = false;

		// Each lookup needs an object of that type in the scene; if none exists, FindObjectOfType
		// returns null and the chained call throws.
		ads = FindObjectOfType<GoogleMobileAdsImplement> ().GetComponent<GoogleMobileAdsImplement> ();
		ana = FindObjectOfType<GoogleAnalyticsV3> ().GetComponent<GoogleAnalyticsV3> ();

		ana.StartSession ();
		// Scene index 0 is treated as the menu and logged; in any other scene the banner is hidden
		// instead.
		if (Application.loadedLevel == 0) {
			ana.LogScreen ("MainMenu");
		}
		else 
			ads.HideBanner();
	}


	/// <summary>
	/// Flips the named preference between 0 and 1; names other than these two change nothing.
	/// </summary>
	public void AudioSetting(string name)
	{
		if (name == "sounds") 
		{
			if(PlayerPrefs.GetInt("sounds") == 0)
			{
			PlayerPrefs.SetInt("sounds",1);
			}
			else
			{
				PlayerPrefs.SetInt("sounds",0);
			}
		}

		if (name == "musics") 
		{
			if(PlayerPrefs.GetInt("musics") == 0)
			{
				PlayerPrefs.SetInt("musics",1);
				
			}
			else
			{
				PlayerPrefs.SetInt("musics",0);
			}
			// Re-running Awake applies the new music setting at once; the click sound needs no
			// equivalent because ClickUp reads its preference on every click.
			Awake();
			
		}
	}
	// Update is called once per frame
	void Update () {
	
		// The toggles are rewritten every frame from the preferences, so what they show follows
		// the stored values; isOn is true when the value is 0.
		if (PlayerPrefs.GetInt("sounds") == 0)
		{
			mysound.isOn =  true;
		}
		else
		{
			mysound.isOn =  false;
		}

		if (PlayerPrefs.GetInt("musics") == 0)
		{
			mymusic.isOn =  true;
		}
		else
		{
			mymusic.isOn =  false;
		}


		if (load == true) 
		{
			// The bar fill follows the load progress, which rises toward 1 as the scene loads.
			LoadingBar.fillAmount = asyn_Op.progress;
		}
	
	}

	/// <summary>
	/// A value with no branch leaves every panel unchanged, since hiding happens only inside the
	/// matched branch.
	/// </summary>
	public void ShowScreen(CurrentScreen a)
	{

		if (a == CurrentScreen.MainMenu) 
		{
			HideAllScreens();
			MainMenu.SetActive (true);
		}

		else if (a == CurrentScreen.Shop) 
		{
			HideAllScreens();
			Shop.SetActive (true);
		}

		else if (a == CurrentScreen.LevelSelection) 
		{
			HideAllScreens();
			LevelSelection.SetActive (true);
		}

		else if (a == CurrentScreen.Setting) 
		{
			HideAllScreens();
			Settings.SetActive (true);
		}


	}


	public void ShowPopUp(PopUps a)
	{

		 if (a == PopUps.Exit) 
		{
			HideAllPopUps();
			Exit.SetActive (true);
		}

		else if (a == PopUps.Warning) 
		{
			HideAllPopUps();
			Warning.SetActive (true);
		}

		else if (a == PopUps.WatchingVideo) 
		{
			HideAllPopUps();
			WatchingVideos.SetActive (true);
		}

		else if (a == PopUps.none) 
		{
			HideAllPopUps();
		}

		
	}



	/// <summary>
	/// Any value other than the five panel types, including none, only hides them all.
	/// </summary>
	public void ShowShop(ShopType a)
	{
		
	    if (a == ShopType.Armour) 
		{
			HideShopScreen();
			Armour.SetActive (true);
		}
		
		else if (a == ShopType.CoinScreen) 
		{
			HideShopScreen();
			CoinScreen.SetActive (true);
		}
		
		else if (a == ShopType.Weapons ) 
		{
			HideShopScreen();
			Weapons.SetActive (true);	
		}

		else if (a == ShopType.Grenade ) 
		{
			HideShopScreen();
			Grenade.SetActive (true);	
		}

		else if (a == ShopType.Medic ) 
		{
			HideShopScreen();
			Medic.SetActive (true);	
		}
		else {
			HideShopScreen();
		}


		
	}




	/// <summary>
	/// Of the shop sub-panels, only Armour and CoinScreen are turned off here; Weapons, Grenade and
	/// Medic are cleared by HideShopScreen, which callers reach through ShowShop after ShowScreen.
	/// </summary>
	public void HideAllScreens()
	{
		MainMenu.SetActive (false);
		Shop.SetActive (false);
		
		Armour.SetActive (false);
		CoinScreen.SetActive (false);
		
		LevelSelection.SetActive (false);
		Settings.SetActive (false);
		
	}

	public void HideAllPopUps()
	{
		Exit.SetActive (false);
		Warning.SetActive (false);
		WatchingVideos.SetActive (false);

	}


	public void HideShopScreen()
	{
		Armour.SetActive (false);
		CoinScreen.SetActive (false);
		Weapons.SetActive (false);
		Medic.SetActive (false);
		Grenade.SetActive (false);

	}

	/// <summary>
	/// Each panel branch sets the state fields and then applies all three; ShowPopUp(popups)
	/// reapplies whatever popup is currently stored. "Play" opens the Weapons shop panel, not level
	/// selection.
	/// </summary>
	public void ButtonClick(string ButtonName)
	{
		ClickUp ();
		if (ButtonName == "Play") {
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.Weapons;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
			ana.LogScreen("Store Menu");
					}
		

		else  if (ButtonName == "Store") {
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.CoinScreen;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
			ana.LogScreen("Store Menu");
		}

		else  if (ButtonName == "Setting") {
			// shoptype is left as it was, so the ShowShop call below reactivates the last shop
			// panel chosen.
			currentscreen = CurrentScreen.Setting;
			
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);

		}

		else  if (ButtonName == "SettingBack") {
			currentscreen = CurrentScreen.MainMenu;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
			
		}

		else  if (ButtonName == "GameOne") {
	
			// The store-link branches only open an external page through Application.OpenURL and
			// change no panel state.
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.eldelio.fury.cry.war.simulator");
			
		}
		else  if (ButtonName == "GameTwo") {
			 
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.eldelio.wars.saga.epic.heroes.strike");
			
		}
		else  if (ButtonName == "GameThree") {
			
	
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.eldelio.zombies.vs.santa.christmas.newyear");
			
		}
		else  if (ButtonName == "RateUs") {
			
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.eldelio.global.zombie.war.commando");
			
		}

	}


	/// <summary>
	/// Shop tabs select their sub-panel; the grenade tab must pass "Gernade" exactly.
	/// "PlayLevelSelection" switches to level selection and clears the shop panel.
	/// </summary>
	public void ButtonClickStoreMenu(string ButtonName)
	{
		ClickUp ();
		if (ButtonName == "Coins") {
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.CoinScreen;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}
		
		else  if (ButtonName == "Armour") {
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.Armour;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}
		else  if (ButtonName == "Weapons") {
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.Weapons;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}

		else  if (ButtonName == "Medic") {
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.Medic;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}
		else  if (ButtonName == "Gernade") {
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.Grenade;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}
		else  if (ButtonName == "PlayLevelSelection") {
			currentscreen = CurrentScreen.LevelSelection;
			shoptype = ShopType.none;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}




	}

	/// <summary>
	/// Only updates the state fields; nothing is shown or hidden until a later call applies them
	/// through ShowScreen, ShowPopUp and ShowShop.
	/// </summary>
	public void WarningButton(string Button)
	{
		ClickUp ();
		if (Button == "Yes") {
			popups = PopUps.none;
			currentscreen = CurrentScreen.Shop;
			shoptype = ShopType.CoinScreen;
		}
		else if (Button == "No") {
			popups = PopUps.none;
		}
	}



	/// <summary>
	/// Every branch except "Yes" sets the state and then applies it in the usual order.
	/// </summary>
	public void BackButton(string Button)
	{
		ClickUp ();
		if (Button == "Shop") {
			shoptype = ShopType.none;
			currentscreen = CurrentScreen.MainMenu;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}




		else if (Button == "Settings") {
			shoptype = ShopType.none;
			popups = PopUps.none;
			currentscreen = CurrentScreen.MainMenu;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}


		else if (Button == "LevelType") {
			// Goes to the Shop screen with the Armour panel selected.
			shoptype = ShopType.Armour;
			popups = PopUps.none;
			currentscreen = CurrentScreen.Shop;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}

		else if (Button == "Exit") {
			shoptype = ShopType.none;
			popups = PopUps.Exit;
			currentscreen = CurrentScreen.MainMenu;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
			// After the exit popup is shown, a Heyzap interstitial is requested, which the NoAds
			// preference can suppress.
			ads.ShowHeyzApp();

		}

		else if (Button == "Yes") {
			shoptype = ShopType.none;
			popups = PopUps.none;
			currentscreen = CurrentScreen.MainMenu;
						// Quits without applying the panel state set just above.
						Application.Quit();

		}

		else if (Button == "No") {
			shoptype = ShopType.none;
			popups = PopUps.none;
			currentscreen = CurrentScreen.MainMenu;
			ShowScreen(currentscreen);
			ShowPopUp(popups);
			ShowShop(shoptype);
		}
	}
	
	public void OnLevelPlay()
	{
		ClickUp ();
		// The loading screen, the load flag and asyn_Op are all set in this one call, so the next
		// Update can fill the bar. The interstitial is requested while the scene loads in the
		// background, and the banner is hidden.
		LoadingScreen.SetActive (true);
		load = true;
		asyn_Op = Application.LoadLevelAsync ("GamePlay");
		ads.ShowInterstitial ();
		ads.HideBanner();

	}
}
