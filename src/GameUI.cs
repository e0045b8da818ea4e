/*
 * Runs the in-level HUD: kills arrive through KillsCounter, coin pickups through CoinCounter and
 * hits through playerhealth, and each updates its text. Meeting the level's kill total sets a flag
 * that Update turns into a slow-motion ramp ending in a frozen game and the completion screen.
 * Health reaching zero opens the game-over screen instead, and both outcomes bank the run's coins
 * into the stored TotalCoins. GamePlayUI handles menu buttons, pausing through Time.timeScale and
 * reloading scenes with a progress bar that Update fills.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {

	/// <summary>
	/// Current wave, starting at 1; KillsCounter multiplies it by LP.totalEnemies to find the kill
	/// that ends the wave.
	/// </summary>
	public int waveCounter = 1;

	public GameObject PauseMenu;
	public GameObject GameOver;
	public GameObject GameCompleted;

	public float PlayerHealthValue = 100;
	public float PlayerArmourValue = 25;
	public Image loadingbar;

	public Image damage;

	public int killed;
	public int EarnedCoins;

	public int[] LevelsCoins;

	public Text Hint;
	public Text kills;
	public Text armours;
	public Text health;
	public Text CurrentCoinsText;
	public Text EarnedCoinsText;
	public Text LevelCoinsText;

	public AudioClip click;
	public AudioClip playerDmgSound;
	public AudioClip playerDeadSound;
	

	/// <summary>
	/// Playback is skipped when the "sounds" preference equals 1.
	/// </summary>
	void ClickUp(AudioClip ac){
		print ("Sound");
		if(PlayerPrefs.GetInt ("sounds")==1){
			return;
		}
		audio.PlayOneShot(ac);
	}
	
	bool isLevelup;

	/// <summary>
	/// With LP.totalEnemies at 4, the fourth kill moves to wave 2 and asks LP for the next layout,
	/// and the eighth kill does so again. The level-up check runs first, so a kill that reaches the
	/// total never starts a wave. Start sets LP.WaveInLevel to 3, which lets the wave step run.
	/// </summary>
	public void KillsCounter(){//ui interaction
		killed = killed+1;
		kills.text = killed.ToString ()+"/"+LP.TotalKillCountForLevel.ToString();
		if(killed>=LP.TotalKillCountForLevel){
			isLevelup = true;
		}else{
			if(killed==(LP.totalEnemies*waveCounter)){
				if(LP.WaveInLevel>0){	
					waveCounter = waveCounter + 1;
					LP.LevelDesigning();
				}
			}
		}
	}

	 bool isDead;
	
	public GameNotifications GameNotify;
	public LevelProgression LP;

	public bool isAlert;

	/// <summary>
	/// Only the session total changes here; UpdateCoins adds it to the stored TotalCoins at game
	/// over or completion.
	/// </summary>
	public void CoinCounter(int coins){ 
		EarnedCoins = EarnedCoins + coins;
		CurrentCoinsText.text = EarnedCoins.ToString();
	}

	void UpdateCoins(int c){
		print(c +"  Coins Added!");
		PlayerPrefs.SetInt ("TotalCoins", (PlayerPrefs.GetInt("TotalCoins")+c));
	}
	
	
	public void setHealthRecoverUseMedic(){
		PlayerHealthValue = 100 ;
		health.text = PlayerHealthValue.ToString("00");
	}
	/// <summary>
	/// Armour takes each hit while above zero and health is untouched on that hit, so armour 25 hit
	/// for 30 ends at -5 (shown "-05") and only the next hit reaches health.
	/// </summary>
	public void playerhealth(float dmg){
		
		if(PlayerArmourValue>0){
			
			PlayerArmourValue = PlayerArmourValue - dmg;
			armours.text = PlayerArmourValue.ToString("00");
			
			if(IsDmg==false)
				StartCoroutine(DmgCall());
		}else{
			// The game-over branch runs on the hit that takes health to zero or below.
			if(PlayerHealthValue>0){
				PlayerHealthValue = PlayerHealthValue - dmg;
				health.text = PlayerHealthValue.ToString("00");
				if(IsDmg==false)
					StartCoroutine(DmgCall());
				// isAlert keeps the low-health notice from repeating on later hits.
				if(PlayerHealthValue<=20)
					if(!isAlert){
					isAlert = true;
						GameNotify.Notify("Health Alert!","Your health is very low, use MedicPack to fill out!","health","Get Medic");
					}
			}
			if(PlayerHealthValue<=0){
				if(!isDead){
					isDead = true;
					GameOver.SetActive(true);
					show(false);
					// Failure still banks this run's coins, without the level bonus that
					// completion adds.
					UpdateCoins(EarnedCoins);
					ClickUp(playerDeadSound);
					Analytics.LogScreen("Level Failed");
				}
			}
		}
	}
	
	bool IsDmg;
	
	/// <summary>
	/// IsDmg lets only one overlay run at a time; WaitForSeconds uses scaled time, so while paused
	/// at timeScale 0 the overlay stays up.
	/// </summary>
	IEnumerator DmgCall() {
		IsDmg = true;
		ClickUp (playerDmgSound);
		damage.gameObject.SetActive(true);
		yield return new WaitForSeconds(2);
		damage.gameObject.SetActive(false);
		IsDmg = false;
		
	}
	
	public GoogleMobileAdsImplement ads;
	public GoogleAnalyticsV3 Analytics;
	/// <summary>
	/// Armour comes from "CurrentArmour", which the shop writes on purchase. The player controller
	/// stays off until GamePlayUI("hint") dismisses the hint panel.
	/// </summary>
	void Start () {
	LP = FindObjectOfType<LevelProgression>().GetComponent<LevelProgression>();
	LP.WaveInLevel = 3;
	ads = FindObjectOfType<GoogleMobileAdsImplement>().GetComponent<GoogleMobileAdsImplement>();
	Analytics = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		kills.text = killed.ToString ()+"/"+LP.TotalKillCountForLevel.ToString();
		PlayerArmourValue = PlayerPrefs.GetInt("CurrentArmour");
		armours.text = PlayerArmourValue.ToString("00");
		health.text = PlayerHealthValue.ToString("00");
	GameNotify = GetComponent<GameNotifications>();
		Hint.text = "Search and Kill Zombies!\nClear the Dominated Area! \n Number of Zombies found : " +PlayerPrefs.GetInt("Zombie");	
		show(false);
	}

	
	void Update () {
		if(isLoading){
			loadingbar.fillAmount = asy.progress;
		}
		
		if(isLevelup){
			// Time.deltaTime is scaled by timeScale, so each frame removes less than the last and
			// the slowdown eases out before freezing below 0.1.
			Time.timeScale = Time.timeScale - Time.deltaTime;
			print(Time.timeScale);
			if(Time.timeScale<=0.1f){
				
				Time.timeScale = 0;
				isLevelup = false;
				SetUnlockLevel();
				show(false);
				GameCompleted.SetActive(true);
				// "Levels" is 1-based, so level 3 reads LevelsCoins[2]; with 50 coins earned and a
				// bonus of 100, 150 is added to TotalCoins.
				LevelCoinsText.text = LevelsCoins[PlayerPrefs.GetInt("Levels")-1].ToString();
				EarnedCoinsText.text = EarnedCoins.ToString ();
				UpdateCoins(EarnedCoins+LevelsCoins[PlayerPrefs.GetInt("Levels")-1]);
				Analytics.LogScreen("Level Up");
			}
			
		}
	}

	bool isLoading = false;
	public GameObject playerControllerObj;

	void show(bool b){
		playerControllerObj.SetActive(b);
	}

	AsyncOperation asy;

	public void GamePlayUI(string name){
		ClickUp(click);
		if(name=="pause"){
			// GameObject.Find only returns active objects, so pause does nothing while one of
			// these screens or the hint panel is up.
			if(GameObject.Find("GameHint") || GameObject.Find("PauseMenu") || GameObject.Find("GameOver") || GameObject.Find("GameCompleted"))
				return;
			if(Hint.gameObject.transform.parent.transform.parent.transform.parent.gameObject.activeInHierarchy){
				return;
			}
			
			if(PauseMenu.activeInHierarchy){
				PauseMenu.SetActive(false);
				show(true);
				Time.timeScale = 1;
			}else{
				PauseMenu.SetActive(true);
				show(false);
				Time.timeScale = 0;
			}
			ads.ShowHeyzApp();
		}else if(name=="resume"){
			
			Time.timeScale = 1;
			if(PauseMenu.activeInHierarchy){
				PauseMenu.SetActive(false);
				show(true);
				Time.timeScale = 1;
			}else{
				PauseMenu.SetActive(true);
				show(false);
				Time.timeScale = 0;
			}
			
			
		}else if(name=="replay"){
			isLoading = true;
			Time.timeScale = 1;
			loadingbar.gameObject.transform.parent.gameObject.SetActive(true);
			asy = Application.LoadLevelAsync(Application.loadedLevel);
			ads.ShowInterstitial();
		}else if(name=="menu"){
			Time.timeScale = 1;
			isLoading = true;
			loadingbar.gameObject.transform.parent.gameObject.SetActive(true);
			asy = Application.LoadLevelAsync(0);
				ads.ShowInterstitial();

		}else if(name=="next"){
			Time.timeScale = 1;
			isLoading = true;
			loadingbar.gameObject.transform.parent.gameObject.SetActive(true);
			asy = Application.LoadLevelAsync(Application.loadedLevel);
			
			// The level number is advanced before the reloaded scene starts, so that scene reads
			// the next level.
			PlayerPrefs.SetInt ("Levels", PlayerPrefs.GetInt("Levels")+1);
			LP.OnReplay ();
				ads.ShowInterstitial();

		}else if(name=="hint"){
			// Uses Unity's object-to-bool conversion, false for a missing or destroyed object.
			if(!!LP)
			LP.OnReplay ();
			kills.text = killed.ToString ()+"/"+LP.TotalKillCountForLevel.ToString();
			show(true);
			Analytics.LogScreen("Game Play");
			Hint.gameObject.transform.parent.transform.parent.transform.parent.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Raises the unlock count only when the finished level is the highest open one. With
	/// "LevelCompleted" at 2, finishing level 1 gives 2-1=1 and opens level 2; replaying level 1
	/// later gives 3-1=2 and changes nothing.
	/// </summary>
	public void SetUnlockLevel(){
		if((PlayerPrefs.GetInt("LevelCompleted")-PlayerPrefs.GetInt("Levels"))==1)
			PlayerPrefs.SetInt("LevelCompleted", PlayerPrefs.GetInt("LevelCompleted")+1);
	}
	
}
