/*
 * A projectile moves for two real-time seconds and then removes itself. It flies straight ahead
 * unless finalPos is set, in which case it moves toward that point. Hitting any trigger not tagged
 * "Enemy" spawns a two-second effect and destroys the bullet.
 */
using UnityEngine;

public class MyBullet : MonoBehaviour {

	[SerializeField] public float speed = 0.8f;
	[SerializeField] public GameObject Effect;
	float startTime;
	
	Vector3 finalPos;
	
	void Awake()
	{
	}
	// Use this for initialization
	void Start () {
	
		startTime = Time.realtimeSinceStartup;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		float step = speed * Time.deltaTime; // calculate distance to move
		
		// Real time is used, so pausing with timeScale still uses up the two-second lifetime.
		if(Time.realtimeSinceStartup - startTime < 2)
		{
			
			if(finalPos == Vector3.zero)
			{
			transform.Translate(new Vector3(0,0,1) * speed * Time.deltaTime);
			}
			else
			{
		  transform.position = Vector3.MoveTowards(transform.position, finalPos, step);
			}
			        

		
		}
		else
		{
			Destroy(gameObject);
		}

	}
	void OnTriggerEnter(Collider col)
	{
		// Objects tagged "Enemy" are passed through, and everything else stops the bullet.
		if (col.gameObject.tag != "Enemy")
		{

			if (Effect)
			{
				GameObject eff = (GameObject)Instantiate(Effect, transform.position, transform.rotation);
				Destroy(eff, 2);
			}
			Destroy(gameObject);
		}
	}
}
