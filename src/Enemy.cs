/*
 * Drives one zombie enemy through a NavMeshAgent and an Animator, with behaviour chosen by Type.
 * Start sets the starting pose or route: Idle stands still eating, Loiter heads for the player,
 * and Patrol follows objects tagged "way". Each Update the enemy chases and attacks once an
 * outside caller sets detection through playerDetected, and attacks drain the player through
 * GameUI. Update does nothing while certain menu or hint objects exist or during the one-second
 * stagger after a hit. Triggers tagged "Finish" take health away, and death hands a kill and a
 * coin reward to GameUI.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	/// <summary>
	/// Select has no case in Start or Update, so an enemy left on it never moves or animates.
	/// </summary>
	public enum Enemies
	{
		Select,
		Idle,
		Loiter,
		Patrol,
	}
	public Enemies Type;
	public bool isPlayer;
	public bool isHostage;
	public bool isArea;
	[SerializeField] public GameObject playerTarget;
	[SerializeField] public GameObject hostage;
	[SerializeField] public GameObject secureArea;
	[SerializeField] public Animator anim;
	[SerializeField] public bool RandomMovement;
	[SerializeField] public NavMeshAgent myNaveController;
				  public GameObject[] waypoints;
				  public int CurrentIndex;
	[SerializeField] public GameObject[] deadbodies;
				  public GameObject[] RandomPoints;
				  Vector3 tempPostion;
	[SerializeField] public float range;
	[SerializeField] public int spawnCount;
	public float distance;
	public AudioClip[] hitSounds;
	public int score;
	public string[] hitReaction;
	public string[] idle;
	public string[] walk;
	public string[] run;
	public float health;

	public float damageValue;
	string idled;
	string hited;
	GameUI GameController;
	AnimatorStateInfo currentstate;
	bool isAttack;
	bool isInRange;
	bool isWalk;
	bool isDetected;
	public int counter = 3;
	[SerializeField] public int CoinsRewardOnKilled;
	int tempIndex;
	bool isDamage;

	// Use this for initialization
	void Start () {

		// Damage taken per hit comes from the saved "BulletDamage" value, not from the object that
		// hits.
		damageValue = PlayerPrefs.GetFloat( "BulletDamage");
		// This reads the Animator assigned in the Inspector, before the next lines replace anim
		// with GetComponent, so that field must already be set.
		currentstate = anim.GetCurrentAnimatorStateInfo(0);
		playerTarget = GameObject.Find("Player");
		myNaveController = gameObject.GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		GameController = FindObjectOfType<GameUI>().GetComponent<GameUI>();
		// Indexing an empty array throws, so idle and hitReaction each need at least one entry.
		idled = idle[Random.Range(0, idle.Length)];
		hited = hitReaction[Random.Range(0, hitReaction.Length)];

		switch(Type)
		{
			case Enemies.Idle:
				anim.SetBool("Eat",true);
				// Aiming at its own spot with speed 0 and acceleration 100 brings the agent to
				// rest almost at once and keeps it there.
				myNaveController.SetDestination(transform.localPosition);
				myNaveController.speed = 0;
				myNaveController.acceleration = 100;
			break;

			case Enemies.Loiter:
			// A Loiter enemy only gets a starting destination when it has no hostage, isArea is
			// false and "Player" was found; Update retargets it every frame anyway.
			if(hostage == null && !isArea && playerTarget != null)
             {
            myNaveController.SetDestination(playerTarget.transform.position);
             }
			break;

			case Enemies.Patrol:
			// The route is every object tagged "way", and the next line throws if none exist.
			waypoints = GameObject.FindGameObjectsWithTag("way");
			CurrentIndex = 0;
			myNaveController.SetDestination(waypoints[CurrentIndex].transform.position);
			break;
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		// Each check is a scene-wide name lookup, so the enemy freezes in place while any of these
		// objects is active.
		if(GameObject.Find("GameHint"))
			return;
		
		if(GameObject.Find("PauseMenu"))	
			return;
		
		if(GameObject.Find("LaodingBar"))	
			return;
		
		if(GameObject.Find("GameOver"))	
			return;
		
		if(GameObject.Find("GameCompleted"))	
			return;
		 
		// isDamage is set by dmg for one second after a hit, which holds the enemy still with
		// every movement animation off.
		if(isDamage)
		{	
			myNaveController.speed = 0;
			myNaveController.acceleration = 100;
			anim.SetBool("Attack",false);
			anim.SetBool("Run",false);
			anim.SetBool("Walk",false);	
			return;
		}
		
		switch(Type)
		{

				case Enemies.Idle:
				if(isDetected)
				{
					// isInRange is set only here and is never cleared, so an Idle enemy keeps
					// running at the player after detection ends.
					isInRange =  true;
						distance = Vector3.Distance(transform.position,playerTarget.transform.position);
						anim.SetBool("Eat",false);
						myNaveController.SetDestination(playerTarget.transform.localPosition);

						transform.LookAt(playerTarget.transform.localPosition);

						// Attacks start under 1.5 units, and exactly 0 is excluded. The agent only
						// stops once it is inside its stopping distance, so with a stopping
						// distance of 1.0 it keeps closing from 1.4 to 1.0 while already
						// attacking.
						if(distance < 1.5f && distance > 0)
						{
							if(myNaveController.stoppingDistance >= distance)
							{
							myNaveController.speed = 0;	
							myNaveController.acceleration = 100;
							}
							anim.SetBool("Attack",true);
							anim.SetBool("Run",false);
							// This is called every frame in range, so the total damage depends on
							// frame rate; at 60 fps it is 60 calls per second.
							GameController.playerhealth(0.01f);
						}
						else
						{	
						myNaveController.speed = 1.5f;
						myNaveController.acceleration = 2f;
						anim.SetBool("Run",true);
						anim.SetBool("Attack",false);
						}

				}
					else if(isInRange)
					{
						// Once detection is lost, the enemy still runs after the player without
						// attacking.
						anim.SetBool("Run",true);
						anim.SetBool("Attack",false);
						myNaveController.SetDestination(playerTarget.transform.localPosition);

						transform.LookAt(playerTarget.transform.localPosition);
						
						myNaveController.speed = 1.5f;
						myNaveController.acceleration = 2f;
					}
					
				
				break;
			
			
				// Loiter always moves toward the player at the slower 0.5 walking speed, and only
				// attacks while detected.
				case Enemies.Loiter:
				if(isDetected)
				{
					
						distance = Vector3.Distance(transform.position,playerTarget.transform.position);
						myNaveController.SetDestination(playerTarget.transform.localPosition);

						transform.LookAt(playerTarget.transform.localPosition);

						if(distance < 1.5f && distance > 0)
						{
							if(myNaveController.stoppingDistance >= distance)
							{
							myNaveController.speed = 0;	
							myNaveController.acceleration = 100;
							}
							anim.SetBool("Attack",true);
							anim.SetBool("Walk",false);
							GameController.playerhealth(0.01f);
						}
						else
						{	
						myNaveController.speed = 0.5f;
						myNaveController.acceleration = 2f;
						anim.SetBool("Walk",true);
						anim.SetBool("Attack",false);
						}

				}
					else
					{
						myNaveController.SetDestination(playerTarget.transform.localPosition);

						transform.LookAt(playerTarget.transform.localPosition);
						
						myNaveController.speed = 0.5f;
						myNaveController.acceleration = 2f;
						anim.SetBool("Walk",true);
						anim.SetBool("Attack",false);
					}
					
				
				break;
			
			
				// Patrol chases like Idle while detected, otherwise it walks its waypoint route.
				case Enemies.Patrol:
				if(isDetected)
				{
						distance = Vector3.Distance(transform.position,playerTarget.transform.position);
						myNaveController.SetDestination(playerTarget.transform.localPosition);

						transform.LookAt(playerTarget.transform.localPosition);

						if(distance < 1.5f && distance > 0)
						{
							if(myNaveController.stoppingDistance >= distance)
							{
							myNaveController.speed = 0;	
							myNaveController.acceleration = 100;
							}
							anim.SetBool("Attack",true);
							anim.SetBool("Run",false);
							GameController.playerhealth(0.01f);
						}
						else
						{	
						myNaveController.speed = 1.5f;
						myNaveController.acceleration = 2f;
						anim.SetBool("Run",true);
						anim.SetBool("Attack",false);
						}

				}
					else if(isInRange)
					{
						myNaveController.SetDestination(playerTarget.transform.localPosition);

						transform.LookAt(playerTarget.transform.localPosition);
						
						anim.SetBool("Run",true);
						anim.SetBool("Attack",false);
						 
						myNaveController.speed = 1.5f;
						myNaveController.acceleration = 2f;
					}
					else
					{
						
						// This local distance is to the current waypoint and leaves the field
						// distance holding the last distance to the player.
						float distance = Vector3.Distance(transform.position,waypoints[CurrentIndex].transform.position);
						// A waypoint counts as reached within 3 units. For example, with 4
						// waypoints and CurrentIndex 3, reaching it wraps the index to 0.
						if(distance <= 3.0)
						{
							if(RandomMovement)
							{
								// A random pick can choose the waypoint just reached, in which
								// case the enemy stays there until a later pick differs.
								CurrentIndex = Random.Range(0, waypoints.Length);
								myNaveController.SetDestination(waypoints[CurrentIndex].transform.position);
								
							}
							else
							{
								if(CurrentIndex < waypoints.Length - 1)
									CurrentIndex++;
								else
									CurrentIndex = 0;
							}
							
							myNaveController.SetDestination(waypoints[CurrentIndex].transform.position);
						}
						
						
						anim.SetBool("Run",true);
						anim.SetBool("Attack",false);
						myNaveController.SetDestination(waypoints[CurrentIndex].transform.position);
						
						myNaveController.speed = 1.5f;
						myNaveController.acceleration = 2f;
					}
				
				break;
			
			
			
		}

	}

	/// <summary>
	/// Outside code switches chasing on or off here; Update reads the flag on the next frame.
	/// </summary>
	public void playerDetected(bool d)
	{
	
	isDetected = d;
	print(isDetected);
	
	}
	
	/// <summary>
	/// The one-second freeze starts over with each hit, because every hit starts its own coroutine.
	/// </summary>
	IEnumerator dmg()
	{
		isDamage = true;
		yield return new WaitForSeconds(1f);
		isDamage = false;
	}
	void OnTriggerEnter(Collider Coll)
	{

		if (Coll.gameObject.tag == "Finish")
		{
			print(Coll.gameObject.name);

			// A hit subtracts health while it is above 0; the hit that takes it to 0 or below kills.
			if (health > 0)
			{
                // For example, with health 100 and damageValue 30, health goes 70, 40, 10 and then
                // -20, so the fourth hit kills.
                health -= damageValue;
                                    
				anim.SetTrigger("Damage");
				StartCoroutine(dmg());
				audio.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Length)]);
			}
			if (health <= 0)
			{
				// A random corpse prefab replaces the enemy at the same pose, then the kill and
				// CoinsRewardOnKilled are reported before the enemy is destroyed.
				Instantiate(deadbodies[Random.Range(0,deadbodies.Length)], transform.position, transform.rotation);
				GameController.KillsCounter();
                GameController.CoinCounter(CoinsRewardOnKilled);
				Destroy(gameObject);
			}
		}
	}
}
