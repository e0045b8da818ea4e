/*
 * Holds per-level enemy counts and spawns each level's layout and zombies. One instance persists
 * across scene loads. Loading scene 0 downloads an XML file whose counts fill the Idle, Loiter and
 * Patrol arrays, one entry per level. OnReplay uses the saved 1-based "Levels" value to create
 * that level's prefab, collect tagged spawn points, place the player and spawn each zombie type at
 * its points. The counts must be loaded before OnReplay runs.
 */
using UnityEngine;
using System.Collections;
using System.Xml;







public class LevelProgression : MonoBehaviour {
	
	[Header("\tGame Play Settings")]
	public GameObject Zombie_Idle;
	public GameObject Zombie_Loiter;
	public GameObject Zombie_Patrol;
	
	public GameObject[] SpawnPoints_Idle;
	public GameObject[] SpawnPoints_Loiter;
	public GameObject[] SpawnPoints_Patrol;
	[Header("\tGame Play Progression")]
	public GameObject player;
	
	public GameObject playerPos;
	
	public int size;
	
	public int totalEnemies;
	public int TotalKillCountForLevel;

	public int WaveInLevel = 3;
	
	public GameObject[] levels;
	public int[] Idle_count;
	public int[] Loiter_count;
	public int[] Patrol_count;
	
	[Header("\tPickups Progression")]
	public GameObject Pickup_Coins;
	public GameObject Pickup_Shield;
	public GameObject Pickup_Health;
	
	public GameObject[] SpawnPoints_coins;
	public GameObject[] SpawnPoints_health;
	public GameObject[] SpawnPoints_shield;
    
	
	public int[] coinCount;
	public int[] healthCount;
	public int[] shieldCount;
	
	public int Loading;
    int patrolCounter;
    int loiterCounter;
    int idleCounter;
	
	
	public System.Collections.Generic.List<int> PatrolList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> LoiterList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> IdleList = new System.Collections.Generic.List<int>();
	
	public System.Collections.Generic.List<int> CoinsList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> HealthList = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<int> ShieldList = new System.Collections.Generic.List<int>();
	
	
	
	/// <summary>
	/// Static, so the flag outlives scene reloads and marks that a persistent instance already
	/// exists.
	/// </summary>
	static bool isProgression = false;
	
	void OnEnable()
	{
        // "xmlLoaded" starts as "No", becomes "Yes" after a successful download and goes back to
        // "No" on quit.
        if (!PlayerPrefs.HasKey("xmlLoaded"))
            PlayerPrefs.SetString("xmlLoaded", "No");
		
		if(Application.loadedLevel == 0)
		{
			//www request
			WWW w = new WWW("https://downloads.example/levels/LevelProgression.xml");
			StartCoroutine( validateXml(w));
		}

		
	}
	
	void Awake()
	{
		// The first instance survives scene changes, and any later copy destroys itself, so counts
		// loaded on scene 0 stay available.
		if(!isProgression)
		{
			DontDestroyOnLoad(gameObject);
			isProgression = true;
		} 
		else {

			Destroy(gameObject);
		
		}

	}
	
	void OnApplicationQuit()
	{
		PlayerPrefs.SetString("xmlLoaded", "No");
	}
	
	public void OnReplay()
	{
		print("Levels : "+ PlayerPrefs.GetInt("Levels"));
		// "Levels" is 1-based, so level 2 uses index 1 of levels and of each count array.
		GameObject lvl = Instantiate(levels[PlayerPrefs.GetInt("Levels")-1]) as GameObject;
		lvl.name = "Level_"+PlayerPrefs.GetInt("Levels");
		player = GameObject.FindGameObjectWithTag("MyPlayer");
		SpawnPoints_Idle = GameObject.FindGameObjectsWithTag("sp_idle");
		SpawnPoints_Patrol = GameObject.FindGameObjectsWithTag("sp_patrol");
		SpawnPoints_Loiter = GameObject.FindGameObjectsWithTag("sp_loiter");
		playerPos = GameObject.FindWithTag("MyPosition");
		
		player.transform.position = playerPos.transform.position + new Vector3(0,0.5f,0);
		totalEnemies  =  Patrol_count[PlayerPrefs.GetInt("Levels")-1] + Loiter_count[PlayerPrefs.GetInt("Levels")-1] +  Idle_count[PlayerPrefs.GetInt("Levels")-1];
		PlayerPrefs.SetInt("Zombie",totalEnemies);
		// For example, 4 patrol, 3 loiter and 2 idle give 9 enemies and a kill target of 27.
		TotalKillCountForLevel = totalEnemies * 3;
		
		LevelDesigning();
	}
	
	
	IEnumerator validateXml (WWW w) {
		print("xml Loading..\n Level : "+ Application.loadedLevel);
		yield return w;
		if (w.error != null)
		{
			print("Loading Failed.\n Level : "+ Application.loadedLevel);
		}
		else
		{
		PlayerPrefs.SetString("xmlLoaded","Yes");
		XmlDocument xml = new XmlDocument();
		// A null resolver makes the parser fetch no external entities or DTDs while reading the
		// downloaded text.
		xml.XmlResolver = null;
		xml.LoadXml(w.text);
		 
		
		// The last top-level node is taken as the root, which comes after any XML declaration;
		// each of its children is one level.
		XmlNode level_designing = xml.LastChild;
		int cnodeCount = level_designing.ChildNodes.Count;
		
		size = cnodeCount;
		Idle_count = new int[size];
		Loiter_count = new int[size];
		Patrol_count = new int[size];
		
		// A level missing a "patrol", "idle" or "loiter" child keeps 0 for that type, and
		// non-numeric text makes int.Parse throw and ends the coroutine.
		for(int y = 0; y < cnodeCount; y++)
		{
			XmlNode levelNode = level_designing.ChildNodes.Item(y);
			
			int ccCount = levelNode.ChildNodes.Count;
			
			for(int v = 0; v<ccCount; v++)
			{
				
				XmlNode enemyNode =  levelNode.ChildNodes.Item(v);
				print(enemyNode.Name);
				if(enemyNode.Name == "patrol")
					Patrol_count[y] = int.Parse(enemyNode.InnerText);
				
				if(enemyNode.Name == "idle")
					Idle_count[y] = int.Parse(enemyNode.InnerText);
				
				if(enemyNode.Name == "loiter")
					Loiter_count[y] = int.Parse(enemyNode.InnerText);
				
			}
			
		}
		
		}
		// Dispose runs after both the failure and the success branch.
		w.Dispose();
	}
	
	public void LevelDesigning()
	{
		
		// A type with no tagged spawn points is skipped, whatever its count.
		if(SpawnPoints_Idle.Length >0)
			spawnEnemy_IDLE();
		
		if(SpawnPoints_Loiter.Length >0)
			spawnEnemy_LOITER();
		
		if(SpawnPoints_Patrol.Length >0)
			spawnEnemy_PATROL();
		
		
		
	}
	
	void spawnEnemy_PATROL()
	{
		
		for(int x = 0; x <Patrol_count[PlayerPrefs.GetInt("Levels")-1]; x++)
		{
			
			// Enemy x goes to spawn point x, so each type needs at least as many spawn points as
			// its count, or the loop throws.
			GameObject patrol = Instantiate(Zombie_Patrol, SpawnPoints_Patrol[x].transform.position, Quaternion.identity) as GameObject;
			patrol.name = "patrol" + x.ToString();

		}
		
	}
	
	void spawnEnemy_LOITER()
	{
		
		
		for(int x = 0; x <Loiter_count[PlayerPrefs.GetInt("Levels")-1]; x++)
		{
			GameObject Loiter = Instantiate(Zombie_Loiter, SpawnPoints_Loiter[x].transform.position, Quaternion.identity) as GameObject;

			Loiter.name = "loiter" + x.ToString();
		}
		
	}
	
	void spawnEnemy_IDLE()
	{
		
		for(int x = 0; x <Idle_count[PlayerPrefs.GetInt("Levels")-1]; x++)
		{
			GameObject idle = Instantiate(Zombie_Idle, SpawnPoints_Idle[x].transform.position, Quaternion.identity) as GameObject;
			idle.name = "idle" + x.ToString();
		}
		
		
	}
	
}
