using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game at its first scene, reading typed commands from standard input. With --stream SECONDS the game
/// arrives over that many seconds, as in the web player.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int stream = Array.IndexOf(args, "--stream");
		if (stream >= 0 && stream + 1 < args.Length)
		{
			Player.streamSeconds = float.Parse(args[stream + 1], CultureInfo.InvariantCulture);
		}
		Scenes.Register();
		Player.Run(Console.In);
	}
}
