/*
 * Decrypts the URL that HighScoreService builds for a score submission: the first query value is
 * the Base64 DES ciphertext and the second its IV, and together they must give back the entry's
 * form fields.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class HighScoreServiceTests
{
	[Fact]
	public void SubmitRequestDecryptsBackToTheEntry()
	{
		string url = HighScoreService.GetSubmitHighScoreURL("Ann Example", 12350, 6, 3);
		Uri uri = new Uri(url);
		string[] query = uri.Query.TrimStart('?').Split('&');
		Assert.Equal("/arcade/SubmitHighScore.php", uri.AbsolutePath);
		byte[] encrypted = Convert.FromBase64String(WebUtility.UrlDecode(query[0].Substring(2)));
		using (DES des = DES.Create())
		{
			des.Key = Encoding.ASCII.GetBytes("KEY_HERE");
			des.IV = Convert.FromBase64String(WebUtility.UrlDecode(query[1].Substring(2)));
			des.Padding = PaddingMode.Zeros;
			byte[] plain = des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
			// Zero padding leaves NUL bytes after the text, so these are trimmed before comparing.
			Assert.Equal("n=Ann+Example&s=12350&t=6&g=3", Encoding.ASCII.GetString(plain).TrimEnd('\0'));
		}
	}
}
