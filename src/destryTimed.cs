using UnityEngine;

public class destryTimed : MonoBehaviour {
	
	public GameObject Blood;
	
	// Use this for initialization
	void Start () {
	
		if(GetComponent<Animator>())
		{
			// int Range excludes 6, so this picks Death_01 through Death_05.
			GetComponent<Animator>().SetBool("Death_0"+Random.Range(1,6).ToString(),true); 
		}
		Destroy(gameObject,5);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
