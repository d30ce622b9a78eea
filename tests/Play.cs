using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the start builds it, with the high-score service's stand-in on a loopback port as its
/// proxy.</summary>
static class Play
{
	public static readonly TcpListener service = HighScoreServer.Start(0);

	public static void Begin(string scene, float streamSeconds = 0)
	{
		UseProxy(service);
		UnityEngine.Random.seed = 0;
		Player.output = new StringWriter();
		Player.Reset();
		Player.streamSeconds = streamSeconds;
		Scenes.Register();
		Player.Begin(scene);
	}

	public static void UseProxy(TcpListener listener)
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
	}

	/// <summary>Runs typed commands; gives what they printed.</summary>
	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		Player.output = output;
		foreach (string command in commands)
		{
			Player.Command(command);
		}
		return output.ToString();
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	/// <summary>The Playfield with its waves held back, so that a test places the enemies.</summary>
	public static Game Playfield()
	{
		Begin("Playfield");
		Game game = Find<Game>();
		game.waveStartTimer = float.MaxValue;
		return game;
	}

	/// <summary>One of the Game's enemy or power-up prefabs, placed as Game and BaseShipAI place them.</summary>
	public static EnemyAI Spawn(GameObject prefab, int color, float angle, float distance)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		EnemyAI enemy = go.GetComponent(typeof(EnemyAI)) as EnemyAI;
		enemy.color = color;
		enemy.angle = angle;
		enemy.distance = distance;
		return enemy;
	}
}
