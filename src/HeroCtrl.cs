using UnityEngine;

/// <summary>
/// The player. GamePlay calls death() when health runs out; "Dead" lets Escape reload the level.
/// </summary>
public class HeroCtrl : MonoBehaviour {

	void Start () {
		PlayerPrefs.SetInt("Dead", 0);
	}

	public void death(){
		PlayerPrefs.SetInt("Dead", 1);
	}
}
