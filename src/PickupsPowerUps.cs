/*
 * A spinning pickup hands its value to GamePlay when the player touches it. PickUpType picks which
 * myPickups overload gets the value, with fixed message texts GamePlay must match exactly. The
 * pickup is destroyed after any player contact, even when the type is Select.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickupsPowerUps : MonoBehaviour {

	public enum PickUps
	{
		Select,
		HealthBooster,
		Shield, 
		Ammos, 
		Money
		
	}
	public enum PowerUps
	{
		Select, 
		LightMachineGun, 
		HeavyMachineGun, 
		RocketLauncher, 
		GuidedRocketLauncher
	}
	[Header("Select Pick-up Type")]
	public PickUps PickUpType;
	
	[Header("Health Booster Properties")]
	public int healthBoosterValue;
	
    
	[Header("Shield Properties")]
	public int shieldValue;
	
    
	[Header("Ammo Properties")]
	public int ammoValue;
	
	[Header("Money Properties")]
	public int moneyValue;
	 
	
	public PowerUps PowerUpType;
	
	public GamePlay gc;
	// Use this for initialization
	void Start () {
		// An object tagged "GamePlay" with a GamePlay component must exist when this starts.
		gc = GameObject.FindWithTag("GamePlay").GetComponent<GamePlay>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// The pickup turns 2 degrees each frame, so the spin speed depends on frame rate.
		transform.Rotate(new Vector3(0,2,0));
	}
	
	void OnCollisionEnter(Collision coll)
	{
		if(coll.gameObject.tag == "Player")
		{
			switch(PickUpType)
			{
				case PickUps.HealthBooster:
				gc.myPickups(healthBoosterValue);
				break;
				
				case PickUps.Shield:
				gc.myPickups(shieldValue, "Yahoo! Gotta Health-Shield");
				break;
				
				case PickUps.Ammos:
				// Ammo goes to the same single-int overload as health boosters.
				gc.myPickups(ammoValue);
				break;
				
				case PickUps.Money:
				gc.myPickups("Yahoo! Gotta Cash-Bonus",moneyValue);
				break;
			
              
            default:
                break;
			}
			
			Destroy(gameObject);
		}
		
	}
}
