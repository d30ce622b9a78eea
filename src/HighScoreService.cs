/*
 * Sends score traffic to a remote high-score server and turns each XML reply into shared static
 * results. GameStart, GetHighScores and SubmitHighScore are coroutines that build a URL, wait for
 * the download, then check the reply in a fixed order: transfer error, HTML page, Error element,
 * and finally the expected payload. Callers read lastError, lastErrorString, scores, submitStatus
 * and submitRank once the coroutine has finished. All three coroutines write the same static
 * fields, so results from overlapping calls land in the same place. Score submissions are
 * DES-encrypted into the query string rather than sent as plain fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class HighScoreService {
	/// <summary>
	/// Used as the DES block size in bits, which means 8-byte blocks; zero padding rounds the
	/// message up to a multiple of this.
	/// </summary>
	private const int _desKeyBits = 64;
	
	/// <summary>
	/// Result of whichever request ran last: 0 for success, 1000 when the transfer failed, 1001
	/// when the server sent back an HTML page, otherwise the number from the server's Error
	/// element.
	/// </summary>
	internal static int lastError = 0;
	internal static string lastErrorString = null;

	internal static string EncryptHighScoreEntry(string name, int score1, int score2, int gameId)
	{
		// The name is URL-escaped before the ASCII conversion below, so every character survives
		// that encoding.
		string postData = "n=" + WWW.EscapeURL(name) + "&s=" + score1 + "&t=" + score2 + "&g=" + gameId;
		
		byte[] bytes = Encoding.ASCII.GetBytes(postData);

		DESCryptoServiceProvider myDES = new DESCryptoServiceProvider();
		myDES.BlockSize = _desKeyBits;
		myDES.Key = Encoding.ASCII.GetBytes("KEY_HERE");
		myDES.Padding = PaddingMode.Zeros;
		ICryptoTransform des = myDES.CreateEncryptor();
		// Example: name "Ann" with scores 120 and 7 and game 3 gives "n=Ann&s=120&t=7&g=3", which
		// is 19 bytes; zero padding extends it to 24 bytes, or three blocks.
		byte[] encrypted = des.TransformFinalBlock(bytes, 0, bytes.Length);
		
		string encryptedBase64 = System.Convert.ToBase64String(encrypted);
		// The provider creates a random IV, which is sent with the ciphertext so the receiver can
		// decrypt it. Both Base64 strings are URL-escaped because Base64 can contain '+', '/' and
		// '='.
		string ivBase64 = System.Convert.ToBase64String(myDES.IV);

		return "e=" + WWW.EscapeURL(encryptedBase64) + "&i=" + WWW.EscapeURL(ivBase64);
	}
	
	internal static string GetHighScoresURL(int durationType, int quota, int gameId)
	{
		return string.Format("http://www.highscores.example/arcade/GetHighScores.php?d={0}&q={1}&g={2}", durationType, quota, gameId);
	}
	
	internal static string GetSubmitHighScoreURL(string name, int score1, int score2, int gameId)
	{
		// The encrypted pair becomes the whole query string, so name and scores never appear in
		// plain form.
		string postData = EncryptHighScoreEntry(name, score1, score2, gameId);
		
		return string.Format("http://www.highscores.example/arcade/SubmitHighScore.php?{0}", postData);
	}
	
	internal static string GetGameStartURL(int gameId)
	{
		return string.Format("http://www.highscores.example/arcade/GameStart.php?g={0}", gameId);
	}

	internal static IEnumerator GameStart(int gameId)
	{
		// Resetting first means a caller that waits on this coroutine sees only this request's
		// outcome.
		lastError = 0;
		lastErrorString = null;
		string url = GetGameStartURL(gameId);
		WWW www = new WWW(url);
		// Suspends until the download finishes, so the status fields stay unset until the caller
		// has waited on the whole coroutine.
		yield return www;
		
		if (www.error != null) {
			lastError = 1000;
			lastErrorString = www.error;
			yield break;// our error status is set, return
		}
		
		string xml = www.text;		
		XMLParser parser = new XMLParser();		
		XMLNode node = parser.Parse(xml);

		// A root html element means a web page came back instead of XML; its title becomes the
		// error text.
		XMLNode htmlNode = node.GetNode("html>0");
		if (htmlNode != null) {
			lastError = 1001;
			lastErrorString = htmlNode.GetValue("head>0>title>0>_text");
			yield break;// our error status is set, return
		}
		
		XMLNode errorNode = node.GetNode("Error>0");
		if (errorNode != null) {
			string lastErrorS = errorNode.GetValue("_text");
			// A non-numeric Error text makes TryParse leave lastError at 0, so the error text
			// reads "Internal Error 0" even though an error was reported.
			int.TryParse(lastErrorS, out lastError);		
			SetErrorText(lastError);
		}
	}

	internal static List<HighScore> scores;

	internal static IEnumerator GetHighScores(int durationType, int quota, int gameId)
	{
		lastError = 0;
		lastErrorString = null;
		string url = GetHighScoresURL(durationType, quota, gameId);
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error != null) {
			lastError = 1000;
			lastErrorString = www.error;
			yield break;// our error status is set, return
		}
		
		string xml = www.text;
				
		XMLParser parser = new XMLParser();		
		XMLNode node = parser.Parse(xml);

		XMLNode htmlNode = node.GetNode("html>0");
		if (htmlNode != null) {
			lastError = 1001;
			lastErrorString = htmlNode.GetValue("head>0>title>0>_text");
			yield break;// our error status is set, return
		}

		XMLNode errorNode = node.GetNode("Error>0");
		if (errorNode != null) {
			string lastErrorS = errorNode.GetValue("_text");
			int.TryParse(lastErrorS, out lastError);
			SetErrorText(lastError);
		} else {
			// The list is built locally and stored only at the end, so readers keep the previous
			// list until then, and on any error path it is not replaced.
			List<HighScore> scores = new List<HighScore>();
	
			try {
				XMLNodeList xmlScores = node.GetNodeList("highScores>0>score");
				if (xmlScores.length > 0) {
					foreach (XMLNode scoreNode in xmlScores) {
						string name = scoreNode.GetValue("@name");
						string score1s = scoreNode.GetValue("@score1");
						string score2s = scoreNode.GetValue("@score2");
						
						int score1 = 0;
						int score2 = 0;
						
						// A missing or non-numeric attribute makes TryParse yield 0 for that
						// score.
						int.TryParse(score1s, out score1);
						int.TryParse(score2s, out score2);
						
						HighScore score = new HighScore();
						score.name = name;
						score.score1 = score1;
						score.score2 = score2;
						scores.Add(score);
					}	
				}
			}
			
			catch (System.Exception) {
			}
	
			// Also reached after an exception inside the try, which is swallowed, so the entries
			// added before the failure are stored.
			HighScoreService.scores = scores;
		}
	}
	
	internal static int submitStatus = 0;
	internal static int submitRank = 0;
	
	internal static IEnumerator SubmitHighScore(string name, int score1, int score2, int gameId)
	{
		lastError = 0;
		lastErrorString = null;
		// -2 means no result. It stays -2 on every error path and when the reply has no Success
		// element.
		submitStatus = -2;
		submitRank = 0;
		string url = GetSubmitHighScoreURL(name, score1, score2, gameId);
		
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error != null) {
			lastError = 1000;
			lastErrorString = www.error;
			yield break;// our error status is set, return
		}
		
		string xml = www.text;
				
		XMLParser parser = new XMLParser();		
		XMLNode node = parser.Parse(xml);

		XMLNode htmlNode = node.GetNode("html>0");
		if (htmlNode != null) {
			lastError = 1001;
			lastErrorString = htmlNode.GetValue("head>0>title>0>_text");
			yield break;// our error status is set, return
		}		
		
		XMLNode errorNode = node.GetNode("Error>0");
		if (errorNode != null) {			
			string lastErrorS = errorNode.GetValue("_text");
			int.TryParse(lastErrorS, out lastError);
			SetErrorText(lastError);
		} else {			
			XMLNode successNode = node.GetNode("Success>0");
			if (successNode != null) {
				string statusS = successNode.GetValue("@status");				
				int status = -1;
				// TryParse overwrites the -1 with 0 when the status attribute is missing or not a
				// number.
				int.TryParse(statusS, out status);
				
				submitStatus = status;
				
				string rankS = successNode.GetValue("@rank");
				int rank = 0;
				int.TryParse(rankS, out rank);
				submitRank = rank;
			}
		}
	}
	
	internal static void SetErrorText(int error)
	{
		// Only the numeric code is kept, for example error 7 gives "Internal Error 7".
		lastErrorString = "Internal Error " + error;
	}
}
