using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: the level server at WWW_HOST, the example's scenes, the taps a
/// player makes to reach a level, and what the game prints.
/// </summary>
static class Play {
	public static readonly string Host = "http://127.0.0.1:" + FreePort();
	static StringWriter output = new StringWriter();

	static Play() {
		LevelServer.Start(Host, AppContext.BaseDirectory);
		Environment.SetEnvironmentVariable("WWW_HOST", Host);
		Scenes.Register();
	}

	public static int FreePort() {
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public static string Printed {
		get { return output.ToString(); }
	}

	public static int Count(string text) {
		return Printed.Split(text).Length - 1;
	}

	public static void Forget() {
		output = new StringWriter();
		Console.SetOut(output);
	}

	/// <summary>A new game: nothing stored, time running, the menu loaded and started.</summary>
	public static void Menu() {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Engine.quit = false;
		Forget();
		Application.LoadLevel(0);
		Engine.Frames(3);
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>From the menu: the level chosen and played, up to its hint.</summary>
	public static GameUI Enter(int level) {
		Find<LevelManager>("LevelManager").LevelLoad(level);
		Find<UIManager>("UIManager").OnLevelPlay();
		Engine.Frames(6);
		return Find<GameUI>("GameUI");
	}

	/// <summary>From the menu into a level, its hint tapped away and its zombies started.</summary>
	public static GameUI Level(int level) {
		GameUI gui = Enter(level);
		gui.GamePlayUI("hint");
		Engine.Frame();
		return gui;
	}
}
