/*
 * Plays the game through the player's typed commands and checks the online high-score flow: the
 * game-start request, the move from a game over to the submission scene, posting a name, reading
 * scores back, and failures. GameOverThenFire forces a finished game with a chosen score and wave,
 * presses Fire1 and returns the printed lines. Play.UseProxy picks which listener the requests
 * reach: Play.service, a stopped listener, or one that sends canned answers.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class OnlineScoresTests
{
	/// <summary>
	/// Each wait runs its seconds times 60 frames, so 0.1 is six frames and 1.5 is ninety, before
	/// show prints what the last frame drew.
	/// </summary>
	static string[] GameOverThenFire(int score, int wave)
	{
		Game game = Play.Playfield();
		game.score = score;
		game.wave = wave;
		game.gameOver = true;
		return Lines(Play.Do("wait 0.1", "press Fire1", "wait 1.5", "show"));
	}

	/// <summary>
	/// Splitting only on newlines and dropping empty entries leaves one element per printed line,
	/// and Assert.Contains on the array must match that whole line.
	/// </summary>
	static string[] Lines(string output)
	{
		return output.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
	}

	static void Drain(IEnumerator routine)
	{
		while (routine.MoveNext())
		{
		}
	}

	[Fact]
	public void PlayfieldStartReachesTheGameStartCall()
	{
		StringWriter server = new StringWriter();
		TextWriter console = Console.Out;
		// The request line appears in Console output, so Console is redirected here and restored
		// in finally even when a step throws.
		Console.SetOut(server);
		try
		{
			Play.Begin("Playfield");
			Play.Do("wait 0.1");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("GET http://www.highscores.example/arcade/GameStart.php?g=3 HTTP/1.1", server.ToString());
		Assert.Equal(0, HighScoreService.lastError);
	}

	[Fact]
	public void FireAfterGameOverOpensTheSubmissionWithThatGamesScoreAndWave()
	{
		string[] submit = GameOverThenFire(12345, 7);
		Assert.Contains("Loaded scene SubmitScore", submit);
		Assert.Contains("label: 12,345", submit);
		Assert.Contains("label: 7", submit);
		Assert.Contains("button: [Submit]", submit);
	}

	[Fact]
	public void EnteredNameIsPostedRankedAndAHigherScoreRanksFirst()
	{
		GameOverThenFire(1500000000, 9);
		// The asserts below expect the name to be kept as 'Ann Exampl', ten characters, so that
		// one Backspace leaves 'Ann Examp'.
		string typed = Play.Do("type Ann Example Long\u0001", "press Backspace", "show");
		Assert.Contains("label: Ann Examp", typed);
		Assert.DoesNotContain("Ann Exampl", typed);
		string[] posted = Lines(Play.Do("press Return", "wait 0.1", "show"));
		Assert.Contains("label: Your score has been posted.", posted);
		Assert.Contains(posted, delegate(string line) { return Regex.IsMatch(line, "^label: Your rank is: [0-9]+$"); });
		Assert.DoesNotContain("button: [Submit]", posted);
		GameOverThenFire(2000000000, 10);
		Assert.Contains("label: Your rank is: 1", Lines(Play.Do("type Bo", "click Submit", "wait 0.1", "show")));
	}

	[Fact]
	public void GetHighScoresReadsEachEntrysNameAndBothScores()
	{
		Play.UseProxy(Play.service);
		Drain(HighScoreService.SubmitHighScore("Cy", 1750000000, 8, 3));
		Drain(HighScoreService.GetHighScores(0, 100, 3));
		// Find gives null if no entry is named Cy, and the test then fails on kept.score1.
		HighScore kept = HighScoreService.scores.Find(delegate(HighScore score) { return score.name == "Cy"; });
		Assert.Equal(1750000000, kept.score1);
		Assert.Equal(8, kept.score2);
		Assert.Equal(0, HighScoreService.lastError);
	}

	[Fact]
	public void UnreachableServiceShowsTheErrorAndSubmitComesBackForARetry()
	{
		GameOverThenFire(100, 1);
		// Port 0 gets a free port from the system. Stopping the listener after the proxy points at
		// it leaves an address that refuses connections.
		TcpListener stopped = HighScoreServer.Start(0);
		Play.UseProxy(stopped);
		stopped.Stop();
		string[] failed = Lines(Play.Do("type Di", "click Submit", "wait 0.1", "show"));
		// A length above 14 requires text after the 14-character 'label: Error: ' prefix.
		Assert.Contains(failed, delegate(string line) { return line.StartsWith("label: Error: ") && line.Length > 14; });
		Assert.Contains("button: [Submit]", failed);
		Play.UseProxy(Play.service);
		Assert.Contains("label: Your score has been posted.", Play.Do("click Submit", "wait 0.1", "show"));
	}

	[Fact]
	public void ErrorAnswerOrWebPageShowsTheErrorAndSubmitComesBack()
	{
		GameOverThenFire(100, 1);
		TcpListener service = new TcpListener(IPAddress.Loopback, 0);
		service.Start();
		Play.UseProxy(service);
		string[] answers = { "<Error>7</Error>", "<!DOCTYPE html><html><head><title>Down for maintenance</title></head><body><p>Back soon</p></body></html>" };
		// The answers are served in order, one per connection, so the first Submit gets the error
		// element and the second gets the web page. answer.Length works as Content-Length because
		// both answers are ASCII.
		Task.Run(delegate()
		{
			foreach (string answer in answers)
			{
				using (TcpClient client = service.AcceptTcpClient())
				{
					StreamReader request = new StreamReader(client.GetStream());
					while (request.ReadLine() != string.Empty)
					{
					}
					StreamWriter response = new StreamWriter(client.GetStream());
					response.Write("HTTP/1.1 200 OK\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n" + answer);
					response.Flush();
				}
			}
		});
		string[] failed = Lines(Play.Do("type Ed", "click Submit", "wait 0.1", "show"));
		string[] page = Lines(Play.Do("click Submit", "wait 0.1", "show"));
		service.Stop();
		Assert.Contains("label: Error: Internal Error 7", failed);
		Assert.Contains("button: [Submit]", failed);
		Assert.Contains("label: Error: Down for maintenance", page);
		Assert.Contains("button: [Submit]", page);
	}

	[Fact]
	public void MenuReturnsToTheStartMenuWithItsMusic()
	{
		GameOverThenFire(100, 1);
		string menu = Play.Do("click Menu", "wait 1.5", "show");
		Assert.Contains("Loaded scene StartMenu", menu);
		// Exactly one 'audio: Menu Music' line means a single source plays that music after the
		// return to the menu.
		Assert.Single(Regex.Matches(menu, "audio: Menu Music"));
	}
}
