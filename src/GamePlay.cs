/*
 * Keeps the kill display, drains player health over time and handles what pickups hand over.
 * PlayerDamage lowers a local health value and on reaching zero kills the hero, disables the
 * controller and plays a sound, once only. The myPickups overloads are told apart by their
 * parameter order and match exact message strings from PickupsPowerUps.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {

	public HeroCtrl Player;
	
	[Space(10)]
	[Header("\tHud Display Manager")]
	[Tooltip("Settings for Hud")]
	public Text kills;
	int myKills;
	public Text PlayerHealthText;
	public Slider hSlider;
	public GameObject PlayerController;
	public AudioClip playerDeadsound;
    
	
	[Header("Current Level")]
	public int LevelNo;
	
	[Header("\t\tLevel Progression Settings\n")]
	[Space(20)]
	[Header("\tTypes of Enemies")]
	public GameObject idle;
	public GameObject loiter;
	public GameObject patrol;
	[Header("Set Types of Enemies Apears : Level Progression")]
	public bool[] isIdle;
	public bool[] isLoiter;
	public bool[] isPatrol;
	[Header("Spawn Points of Enemies : Level Progression")]
	public GameObject[] idleSpawnPoints;
	public GameObject[] loiterSpawnPoints;
	public GameObject[] patrolSpawnPoints;
	[Header("Set Number of Enemies Apears : Level Progression")]
	public int[] IdleSpawnNumbers;
	public int[] LoiterSpawnNumbers;
	public int[] PatrolSpawnNumbers;
	
	[Space(20)]
	[Header("\tTypes of Pick-ups")]
	[Space(10)]
	public GameObject hBooster;
	public GameObject shield;
	public GameObject ammo;
	public GameObject cash;
	
	[Header("Set Number of Pick-ups Apears : Level Progression")]
	public int[] hbCounter;
	public int[] cashCounter;
	public int[] ammoCounter;
	public int[] shCounter;
	
	[Header("Spawn Points of Enemies : Level Progression")]
	public GameObject[] hbSpawnPoints;
	public GameObject[] shSpawnPoints;
	public GameObject[] ammoSpawnPoints;
	public GameObject[] cashSpawnPoints;
	
	[Header("Set Type of Pick-ups Apears : Level Progression")]
	public bool[] isHb;
	public bool[] isCash;
	public bool[] isAmmo;
	public bool[] isSh;

	bool isPlayerDead;
	float pHealth = 100f;
	
	// Use this for initialization
	void Start () {
		Player = GameObject.Find("Player").GetComponent<HeroCtrl>();
		// A health booster worth 25 is placed at the idle enemy prefab's position when play
		// starts.
		GameObject pickups = Instantiate(hBooster,idle.transform.position,Quaternion.identity) as GameObject;
		pickups.GetComponent<PickupsPowerUps>().healthBoosterValue = 25;
		
	}

	// Update is called once per frame
	void Update () {
		// Once the saved "Dead" flag is 1, releasing Escape reloads the current scene.
		if(PlayerPrefs.GetInt("Dead") == 1)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
				Application.LoadLevel(Application.loadedLevel);

		}
	}

	public void Points(int kill)
	{
		myKills += kill;
		kills.text = myKills.ToString();
	}

	public void PlayerDamage()
	{
		if(isPlayerDead)
			return;

		// Health falls 2 points per second of calls; called every frame from 100, it reaches 0
		// after 50 seconds.
		pHealth -= Time.deltaTime * 2f;
		hSlider.value = pHealth;

		// The "00" format rounds and pads to two digits, so 7.3 shows as "07".
		PlayerHealthText.text = pHealth.ToString("00");

		// isPlayerDead makes the death steps run only on the first call that reaches zero, and the
		// guard at the top stops later calls.
		if(pHealth <= 0 && !isPlayerDead)
		{
			PlayerHealthText.text = pHealth.ToString("00");
			hSlider.value = 0;

			Player.death();


			isPlayerDead = true;

			PlayerController.SetActive(false);

			audio.PlayOneShot(playerDeadsound);
		}


	}

	/// <summary>
	/// Health boosters and ammo both arrive here, and this overload only prints the value.
	/// </summary>
	public void myPickups(int hb)
	{
		print("Health Booster : "+ hb);
	}

	public void myPickups(int sh, string msg)
	{
		switch (msg)
		{
			// The case label must match the text PickupsPowerUps passes exactly, or the shield
			// value is ignored.
			case "Yahoo! Gotta Health-Shield":
				print(msg);
				GameUI gui = FindObjectOfType<GameUI>();
				gui.PlayerArmourValue += sh;
				gui.armours.text = gui.PlayerArmourValue.ToString("00");
				break;
            default:
                break;

		}
	}

	public void myPickups(string msg, int mon)
	{
		switch(msg)
		{
			// Cash is applied only when the text matches exactly; the amount goes to GameUI's coin
			// counter.
			case "Yahoo! Gotta Cash-Bonus":
				print(msg);
				FindObjectOfType<GameUI>().CoinCounter(mon);
				break;
            default:
                break;

		}
	}
}
