using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: starts the level server at WWW_HOST, loads the menu, then plays the commands of
/// standard input, one a line: "&lt;object&gt; &lt;method&gt; [argument]" taps a button, "wait &lt;seconds&gt;" runs
/// frames, "screen" prints what the screen shows. At the end of input the game quits.
/// </summary>
public static class Program {

	public static void Main() {
		string host = Environment.GetEnvironmentVariable("WWW_HOST");
		if (!string.IsNullOrEmpty(host))
			LevelServer.Start(host, AppContext.BaseDirectory);
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Command(line.Trim());
		if (!Engine.quit)
			Application.Quit();
	}

	static void Command(string line) {
		string[] words = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		Console.WriteLine("> " + line);
		if (words[0] == "wait")
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
		else if (words[0] == "screen")
			Console.Write(Engine.Screen());
		else
			Tap(words);
	}

	/// <summary>As a UI button does: a public method of a script on the named active object.</summary>
	static void Tap(string[] words) {
		GameObject go = GameObject.Find(words[0]);
		int count = words.Length - 2;
		if (go != null && count >= 0)
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>()) {
				MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == count);
				if (method == null)
					continue;
				object[] args = count == 0 ? new object[0] : new object[] { Convert.ChangeType(words[2], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
				try {
					method.Invoke(script, args);
				} catch (TargetInvocationException e) {
					Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
				return;
			}
		Console.WriteLine("Nothing to tap there.");
	}
}
