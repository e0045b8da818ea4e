/*
 * Drives the menu scene's shop and level select, keeping all state in PlayerPrefs. Each gun has
 * four stats with upgrade levels from 0 to 5, stored under "Gun_{n}_{stat}". UpdateSlider turns
 * the selected gun's levels into bar fills and copies the matching stat values into the "Bullets",
 * "ClipSize", "BulletDamage" and "ReloadSpeed" keys. Each purchase method checks TotalCoins
 * against a price, deducts it, writes the new level or item count and refreshes the display. Level
 * access is gated by "LevelCompleted", which GameUI raises when a level is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	public AudioClip click;
	
	[System.Serializable]
	public class LevelAllStar{
		
		public GameObject[] Stars;
	}

	void ClickUp(){
		audio.PlayOneShot(click);
	}
		
	public Text CoinsBar;
	public Text HealthBar;
	public Text GrenadeBar;
	public Text ArmourBar;
	
	public Button play;
	
	public GameObject[] Locker;

	/// <summary>
	/// Selected gun; it also indexes gunsprice and GunUpgrade, so those arrays need one entry per
	/// gun.
	/// </summary>
	[Space(20)]
	[Header("	Gun Shop")]
	[Space(20)]
	public int index;
	
	public Image Bullets;
	public Text CurrentBullet;
	
	public Image Damage;
	public Text CurrentDamage;
	
	public Image ClipSize;
	public Text CurrentClipSize;
	
	public Image Reloading;
	public Text CurrentReloadingSpeed;
	
	public GameObject[] Guns;
	/// <summary>
	/// Price arrays are indexed by the current upgrade level, 0 to 4, so each needs five entries.
	/// </summary>
	[System.Serializable]
	public class GunsPrice{
		public int[] Bullets;
		public int[] Damage;
		public int[] ClipSize;
		public int[] ReloadingSpeed;
	}
	public GunsPrice[] gunsprice;
	
	/// <summary>
	/// Value arrays are indexed by upgrade level 0 to 5, so each needs six entries.
	/// </summary>
	[System.Serializable]
	public class GunsUpgrades{
		public int[] BulletsValue;
		public float[] DamageValue;
		public int[] ClipSizeValue;
		public float[] ReloadingSpeedValue;
	}

	public GunsUpgrades[] GunUpgrade;
	
	public Text LevelTitle;
	public Text LevelDes;
	
	public LevelProgression LP;

	[Header("	MedicKits")]
	[Space(20)]
	public int[] MedicKitsValues;
	public int[] MedicKitsCost;

	[Space(20)]
	[Header("	Armours")]
	
	public int[] ArmoursValues;
	public int[] ArmoursCost;
	
	[Header("	Grenades")]
	[Space(20)]
	public int[] GrenadesValues;
	public int[] GrenadesCosts;
	
	/// <summary>
	/// Preferences reading 0 count as unset: "LevelCompleted" starts at 2 so level 1 is open, and
	/// "ArmourPurchaseCounter" starts at 2, since any value other than 1 allows an armour purchase.
	/// </summary>
	void Start () {
		Guns[index].SetActive(true);
		LP = FindObjectOfType<LevelProgression>().GetComponent<LevelProgression>();
		if(!PlayerPrefs.HasKey("TotalCoins"))
			PlayerPrefs.SetInt("TotalCoins",0);
		
		if(PlayerPrefs.GetInt("LevelCompleted")==0)
			PlayerPrefs.SetInt("LevelCompleted", 2);
		
		if(PlayerPrefs.GetInt("ArmourPurchaseCounter")==0){
			PlayerPrefs.SetInt("ArmourPurchaseCounter",2);
		}
		
		UpdateSlider(index);
		// Play stays disabled until LevelLoad picks an open level.
		play.interactable = false;
		// Lock a is hidden exactly when a < LevelCompleted-1, the same test under which LevelLoad
		// accepts level a+1; with LevelCompleted at 2 only Locker[0] is hidden.
		for(int a = 0;a<Locker.Length;a++ ){
			if(a<(PlayerPrefs.GetInt("LevelCompleted")-1)){ 
				Locker[a].SetActive(false);
			}else{ 
				Locker[a].SetActive(true);
			}
		}
					OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
	}

	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		
		
	}
	
	/// <summary>
	/// Stops at the last gun rather than wrapping; BackGun likewise stops at 0.
	/// </summary>
	public void NextGun(){
		if(index<(Guns.Length-1)){
			Guns[index].SetActive(false);
			index = index +1;
			Guns[index].SetActive(true);
			
			UpdateSlider(index);
		}
	}
	
	public void BackGun(){
		if(index>(0)){
			Guns[index].SetActive(false);
			index = index -1;
			Guns[index].SetActive(true);
			
			UpdateSlider(index);
		}
	}
	
	public void UpdateShop(){
		// Display only; it reads the stored counts and changes nothing.
		CoinsBar.text = PlayerPrefs.GetInt("TotalCoins").ToString();
		HealthBar.text = PlayerPrefs.GetInt("CurrentMedic").ToString();
		GrenadeBar.text = PlayerPrefs.GetInt("CurrentGrenade").ToString();
		ArmourBar.text = PlayerPrefs.GetInt("CurrentArmour").ToString();
	}

	public void OnLevelSelect(int Level){
		
	}
	
	/// <summary>
	/// Stars are kept per level; a level never set reads back as 0.
	/// </summary>
	public void SetLevelStars(int level, int stars){
		PlayerPrefs.SetInt("LevelstartCount_"+level, stars);
	}
	
	public int GetStarsCount(int level){
		return  PlayerPrefs.GetInt("LevelstartCount_"+level);
	}
	
	/// <summary>
	/// Each level maps to a fill of level/5, so level 2 gives 0.4 and level 5 a full bar. The same
	/// levels then pick the stat values stored by the UpdateMyGun methods.
	/// </summary>
	public void UpdateSlider(int Gun){
		Bullets.fillAmount 	= 	PlayerPrefs.GetInt("Gun_"+Gun+"_Bullets")/5.0f;
		ClipSize.fillAmount 	= 	PlayerPrefs.GetInt("Gun_"+Gun+"_ClipSize")/5.0f;
		Damage.fillAmount 		= 	PlayerPrefs.GetInt("Gun_"+Gun+"_Damage")/5.0f;
		Reloading.fillAmount 	=	PlayerPrefs.GetInt("Gun_"+Gun+"_ReloadSpeed")/5.0f;
		
		UpdateMyGunBullets(PlayerPrefs.GetInt("Gun_"+Gun+"_Bullets"));
		UpdateMyGunClipSize(PlayerPrefs.GetInt("Gun_"+Gun+"_ClipSize"));
		UpdateMyGunBulletDamage(PlayerPrefs.GetInt("Gun_"+Gun+"_Damage"));
		UpdateMyGunReloadSpeed(PlayerPrefs.GetInt("Gun_"+Gun+"_ReloadSpeed"));
		
		UpdateShop();
	}
	
	/// <summary>
	/// The argument is an upgrade level, not a gun number; the gun comes from the index field. With
	/// index 1 at level 2, GunUpgrade[1].BulletsValue[2] is stored under "Bullets".
	/// </summary>
	public void UpdateMyGunBullets(int Gun){
		PlayerPrefs.SetInt("Bullets", GunUpgrade[index].BulletsValue[Gun]);
		CurrentBullet.text = PlayerPrefs.GetInt("Bullets").ToString();
		print(PlayerPrefs.GetInt("Bullets"));
	}
	
	public void UpdateMyGunReloadSpeed(int Gun){
		PlayerPrefs.SetFloat("ReloadSpeed", GunUpgrade[index].ReloadingSpeedValue[Gun]);
		print(PlayerPrefs.GetFloat("ReloadSpeed"));
		// "00.0" pads to two integer digits, so 1.5 shows as "01.5 s".
		CurrentReloadingSpeed.text = PlayerPrefs.GetFloat("ReloadSpeed").ToString("00.0")+" s";
	}
	
	public void UpdateMyGunBulletDamage(int Gun){
		PlayerPrefs.SetFloat("BulletDamage", GunUpgrade[index].DamageValue[Gun]);
		print(PlayerPrefs.GetFloat("BulletDamage"));
		CurrentDamage.text = PlayerPrefs.GetFloat("BulletDamage").ToString();
	}
	
	public void UpdateMyGunClipSize(int Gun){
		PlayerPrefs.SetInt("ClipSize", GunUpgrade[index].ClipSizeValue[Gun]);
		print(PlayerPrefs.GetInt("ClipSize"));
		CurrentClipSize.text = PlayerPrefs.GetInt("ClipSize").ToString();
	}

	/// <summary>
	/// The price is read at the current level before the level is raised, so buying at level 2
	/// costs gunsprice[index].Bullets[2] and writes level 3. Once level 5 is stored, presses only
	/// play the click. The other three SetUpdateFor methods follow the same pattern.
	/// </summary>
	public void SetUpdateForBullets(){
		ClickUp();
		if(GetUpdateForBullets(index)<5)
			if(gunsprice[index].Bullets[GetUpdateForBullets(index)]<=PlayerPrefs.GetInt("TotalCoins")){
				PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins")-gunsprice[index].Bullets[GetUpdateForBullets(index)]);
				PlayerPrefs.SetInt("Gun_"+index+"_Bullets", GetUpdateForBullets(index)+1);
				UpdateSlider(index);
			}
	}

	public void SetUpdateForDamage(){
		ClickUp();
		if(GetUpdateForDamage(index)<5)
			if(gunsprice[index].Damage[GetUpdateForDamage(index)]<=PlayerPrefs.GetInt("TotalCoins")){
				PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins")-gunsprice[index].Damage[GetUpdateForDamage(index)]);
				PlayerPrefs.SetInt("Gun_"+index+"_Damage", GetUpdateForDamage(index)+1);
				UpdateSlider(index);
			}
	}

	public void SetUpdateForClipSize(){
		ClickUp();
		if(GetUpdateForClipSize(index)<5)
			if(gunsprice[index].ClipSize[GetUpdateForClipSize(index)]<=PlayerPrefs.GetInt("TotalCoins")){
				PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins")-gunsprice[index].ClipSize[GetUpdateForClipSize(index)]);
				PlayerPrefs.SetInt("Gun_"+index+"_ClipSize", GetUpdateForClipSize(index)+1);
				UpdateSlider(index);
			}

	}
	
	public void SetUpdateForReloading(){
		ClickUp();
		if(GetUpdateForReloading(index)<5)
			if(gunsprice[index].ReloadingSpeed[GetUpdateForReloading(index)]<=PlayerPrefs.GetInt("TotalCoins")){
				PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins")-gunsprice[index].ReloadingSpeed[GetUpdateForReloading(index)]);
				PlayerPrefs.SetInt("Gun_"+index+"_ReloadSpeed", GetUpdateForReloading(index)+1);
				UpdateSlider(index);
			}
	}
	
	
	
	/// <summary>
	/// Unset keys read as 0, so a new gun starts with every stat at level 0.
	/// </summary>
	public int GetUpdateForBullets(int Gun){
		return PlayerPrefs.GetInt("Gun_"+Gun+"_Bullets");
	}
	public int GetUpdateForDamage(int Gun){
		return PlayerPrefs.GetInt("Gun_"+Gun+"_Damage");
	}
	public int GetUpdateForReloading(int Gun){
		return PlayerPrefs.GetInt("Gun_"+Gun+"_ReloadSpeed");
	}
	public int GetUpdateForClipSize(int Gun){
		return PlayerPrefs.GetInt("Gun_"+Gun+"_ClipSize");
	}
	
	/// <summary>
	/// Levels are 1-based and open when below "LevelCompleted"; with its starting value of 2, only
	/// level 1 passes.
	/// </summary>
	public void LevelLoad(int Level){
		if(Level < PlayerPrefs.GetInt("LevelCompleted")){
			SetCurrentLevel(Level );
			// EnableLevelStuff reads "Levels", so SetCurrentLevel has to run first.
			EnableLevelStuff(Level);
			play.interactable = true;
			print("Current Level  :  "+PlayerPrefs.GetInt("Levels"));
		}else{
			play.interactable = false;
		}
	}
	
	/// <summary>
	/// The count is the sum of LP's three per-level counts times 3, so counts of 2, 1 and 1 show
	/// "Zombies 12".
	/// </summary>
	void EnableLevelStuff(int index){
		LevelTitle.text = "Level " +PlayerPrefs.GetInt("Levels").ToString()+" Search and Kill Zombies";
		LevelDes.text = "Zombies "+((LP.Idle_count[PlayerPrefs.GetInt("Levels")-1]+LP.Loiter_count[PlayerPrefs.GetInt("Levels")-1]+LP.Patrol_count[PlayerPrefs.GetInt("Levels")-1])*3);
	}
	
	public void SetCurrentLevel(int Level){
		PlayerPrefs.SetInt("Levels", Level);
	}
	
	public int GetCurrentLevel(){
		return PlayerPrefs.GetInt("Levels");
	}
	
	/// <summary>
	/// value must equal one of the first three MedicKitsValues, and the first match sets the price.
	/// An unmatched value or a short balance changes nothing beyond the click. Kits add to
	/// "CurrentMedic".
	/// </summary>
	public void MedicPackPurchase(int value){
		ClickUp();
		if(value== MedicKitsValues[0]){
			if(MedicKitsCost[0]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- MedicKitsCost[0]);
				PlayerPrefs.SetInt("CurrentMedic", PlayerPrefs.GetInt("CurrentMedic")+value);
				UpdateShop();
			}
			
		}else if(value== MedicKitsValues[1]){
			
			if(MedicKitsCost[1]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- MedicKitsCost[1]);
				PlayerPrefs.SetInt("CurrentMedic", PlayerPrefs.GetInt("CurrentMedic")+value);
				UpdateShop();
			}
			
		}else if(value== MedicKitsValues[2]){
			
			if(MedicKitsCost[2]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- MedicKitsCost[2]);
				PlayerPrefs.SetInt("CurrentMedic", PlayerPrefs.GetInt("CurrentMedic")+value);
				UpdateShop();
			}
			
		}
		
	}
	
	//Armours
	
	public void ArmoursPurchase(int value){
		ClickUp();
		// After any armour purchase the counter holds 1, and this returns before any price check.
		// A purchase replaces "CurrentArmour" rather than adding to it, and GameUI uses that value
		// as the starting armour for each level.
		if(PlayerPrefs.GetInt("ArmourPurchaseCounter")==1){
			return;
		}
		
		if(value== ArmoursValues[0]){
			
			if(ArmoursCost[0]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- ArmoursCost[0]);
				PlayerPrefs.SetInt("ArmourPurchaseCounter", 1);
				PlayerPrefs.SetInt("CurrentArmour", value);
				UpdateShop();
			}
			
		}else if(value== ArmoursValues[1]){
			
			if(ArmoursCost[1]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- ArmoursCost[1]);
				PlayerPrefs.SetInt("ArmourPurchaseCounter", 1);
				PlayerPrefs.SetInt("CurrentArmour", value);
				UpdateShop();
			}
			
		}else if(value== ArmoursValues[2]){
			
			if(ArmoursCost[2]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- ArmoursCost[2]);
				PlayerPrefs.SetInt("ArmourPurchaseCounter", 1);
				PlayerPrefs.SetInt("CurrentArmour", value);
				UpdateShop();
			}
			
		}
		
	}

	//Grenades
	public void GrenadesPurchase(int value){
		// Grenades add to "CurrentGrenade" under the same match-and-price rules as medic kits.
		ClickUp();
		
		if(value== GrenadesValues[0]){
			if(GrenadesCosts[0]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- GrenadesCosts[0]);
				PlayerPrefs.SetInt("CurrentGrenade",PlayerPrefs.GetInt("CurrentGrenade")+ value);
				UpdateShop();
			}
			
		}else if(value== GrenadesValues[1]){
			
			if(GrenadesCosts[1]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- GrenadesCosts[1]);
				PlayerPrefs.SetInt("CurrentGrenade",PlayerPrefs.GetInt("CurrentGrenade")+ value);
				UpdateShop();
			}
			
		}else if(value== GrenadesValues[2]){
			
			if(GrenadesCosts[2]<=PlayerPrefs.GetInt("TotalCoins")){
				
				PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")- GrenadesCosts[2]);
				PlayerPrefs.SetInt("CurrentGrenade",PlayerPrefs.GetInt("CurrentGrenade")+ value);
				UpdateShop();
			}
			
		}
		
	}
	
}
