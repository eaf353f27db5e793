using System;
using System.IO;
using UnityEngine;

// Starts the game as host/ does (init scene, then a scene) and types host commands into it. Each test that plays
// starts on a fresh player folder (no saves, settings or mods): its class's constructor calls NewPlayer.
static class Play
{
	public static string Root { get; private set; }

	public static void NewPlayer() => Root = Path.Combine(Path.GetTempPath(), "tg-play-" + Guid.NewGuid().ToString("N"));

	public static void From(string scene)
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYER_ROOT", Root);
		Program.Start(scene);
	}

	public static void Type(params string[] lines)
	{
		foreach (string line in lines) Program.Command(line);
	}

	public static T Get<T>(string name) where T : Component => Program.Find(name).GetComponent<T>();
}
