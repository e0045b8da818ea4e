using UnityEngine;

public class LookAt : MonoBehaviour {

	public GameObject playerGO;
	
	public Transform  camera;
	// Use this for initialization
	void Start () {
		camera = GameObject.FindWithTag("MainCamera").transform;
		playerGO = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps this object facing the camera every frame.
		gameObject.transform.LookAt(camera);
	}
}
