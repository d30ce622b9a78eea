/*
 * Plays the scenes before the Playfield: the splash into the start menu, the credits and their way
 * back, the volume overlay, streamed loading and the page API handshake. Each is checked through
 * the printed output and a few static values.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashShowsItsLogoThenFadesIntoTheStartMenu()
	{
		Play.Begin("Splash");
		string splash = Play.Do("wait 1", "show");
		Assert.Contains("texture: Logo", splash);
		Assert.Contains("label: Presents", splash);
		// By 3.5 seconds the menu has not loaded yet; the fade overlay is showing, and the menu is
		// in by 4.5 seconds.
		Assert.DoesNotContain("Loaded scene StartMenu", Play.Do("wait 2.5"));
		Assert.Contains("texture: Fade", Play.Do("show"));
		string menu = Play.Do("wait 1", "show");
		Assert.Contains("Loaded scene StartMenu", menu);
		// The menu's title, version and build-date labels, its two buttons and the menu music at
		// full volume all show together.
		foreach (string line in new string[] { "label: Chroma", "label: Invader", "label: Ver. 1.1.0.10", "label: March 3 2012", "button: [Play]", "button: [Credits]", "audio: Menu Music volume 1" })
		{
			Assert.Contains(line, menu);
		}
	}

	[Fact]
	public void CreditsRollOverTheirMusicThenFadeBackToTheMenu()
	{
		Play.Begin("StartMenu");
		string credits = Play.Do("click Credits", "wait 1.5", "show");
		Assert.Contains("Loaded scene Credits", credits);
		Assert.Contains("audio: Credits Music volume 1", credits);
		Assert.DoesNotContain("Menu Music", credits);
		Assert.DoesNotContain("Project Director", credits);
		// The credits text scrolls in: absent at 1.5 seconds, visible by 11.5. By 66.5 the credits
		// music is fading, and by 78.5 the menu and its music are back.
		Assert.Contains("label: Project Director", Play.Do("wait 10", "show"));
		Assert.Contains("audio: Credits Music volume 0.", Play.Do("wait 55", "show"));
		string menu = Play.Do("wait 12", "show");
		Assert.Contains("Loaded scene StartMenu", menu);
		Assert.Contains("audio: Menu Music", menu);
	}

	[Fact]
	public void EscapeLeavesTheCreditsAtOnce()
	{
		Play.Begin("Credits");
		// Escape skips the remaining credits, and the StartMenu loads within 1.1 seconds.
		Assert.Contains("Loaded scene StartMenu", Play.Do("wait 1", "press Escape", "wait 1.1"));
	}

	[Fact]
	public void VolumeKeysShowTheOverlayForFiveSecondsInEveryScene()
	{
		Play.Begin("Splash");
		// Each bracket key steps the volume by 0.1, shown as 9 or 10. M mutes, and a second M
		// restores the earlier 0.9.
		Assert.Contains("label: 9", Play.Do("press LeftBracket", "show"));
		Assert.Equal(0.9f, AudioListener.volume, 3);
		Assert.Contains("Loaded scene StartMenu", Play.Do("wait 4.5"));
		Assert.Contains("label: -Muted-", Play.Do("press M", "show"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("label: 10", Play.Do("press M", "press RightBracket", "show"));
		Assert.Equal(1f, AudioListener.volume, 3);
		// The overlay survives the change to the StartMenu. It stays up 4.9 seconds after the last
		// key and is gone by 5.1.
		Assert.Contains("texture: Volume Bar", Play.Do("wait 4.9", "show"));
		Assert.DoesNotContain("Volume", Play.Do("wait 0.2", "show"));
	}

	[Fact]
	public void StreamingShowsProgressAndSceneChangesWaitForTheirScene()
	{
		// Streaming is stretched over 10 seconds, so progress shows on the splash.
		Play.Begin("Splash", 10);
		string splash = Play.Do("wait 0.5", "show");
		Assert.Contains("label: 25%", splash);
		Assert.Contains("texture: Loading Bar", splash);
		Assert.Contains("Loaded scene StartMenu", Play.Do("wait 3.6"));
		// Clicking Credits before that level has streamed shows a loading label and the level's
		// progress, formatted like GetStreamProgressForLevel times 100. The scene itself comes
		// only after it is ready.
		string waiting = Play.Do("click Credits", "wait 0.5", "show");
		Assert.DoesNotContain("Loaded scene Credits", waiting);
		Assert.Contains("label: Loading...", waiting);
		Assert.Contains("label: " + (Application.GetStreamProgressForLevel("Credits") * 100).ToString("#,##0") + "%", waiting);
		Assert.Contains("Loaded scene Credits", Play.Do("wait 2.5"));
	}

	[Fact]
	public void PageApiIsAskedForAndKeepsTheSignedInUser()
	{
		Play.Begin("Splash");
		Assert.Contains("ExternalEval: if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateInitializer', 'OnApiLoaded');};", Play.Do("wait 0.1"));
		// The API-loaded message carries the user id and name as its first two bar-separated
		// fields. After it, the game registers for login events, and a later sign-in message
		// replaces both.
		Assert.Contains("kongregate.services.addEventListener('login'", Play.Do("wait 4.5", "send KongregateInitializer OnApiLoaded 7|guest|abc"));
		Assert.Equal(7, Kongregate.UserId);
		Assert.Equal("guest", Kongregate.UserName);
		Play.Do("send KongregateInitializer OnKongregateUserSignedIn 8|other|xyz");
		Assert.Equal(8, Kongregate.UserId);
		Assert.Equal("other", Kongregate.UserName);
	}
}
