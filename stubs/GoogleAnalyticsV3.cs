// Stand-in for the Google Analytics V3 Unity plug-in: a behaviour that prints what it would log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void StartSession() {
		print("[Analytics] session started");
	}

	public void LogScreen(string title) {
		print("[Analytics] screen: " + title);
	}
}
