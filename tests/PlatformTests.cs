/*
 * Runs the examples scene against a real API server that the ApiServer fixture starts once for the
 * whole class, stepping it with Play commands and reading the screen text from Host.Show. Each
 * test first calls Open, directly or through Window, which points Scenes.settings at the server
 * and clears static client state before loading the scene; Dispose then puts the earlier settings
 * back. Server replies arrive asynchronously, so checks go through Until or Shown, which advance
 * time in 0.1 s waits until the expected text appears.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The API server stand-in, once for the class, on a free port.
public sealed class ApiServer : IDisposable
{
	public readonly WebApplication App = PlatformServer.Server.Start(0);
	public string ApiUrl { get { return App.Urls.First().Replace("https://", "") + "/api/"; } }
	/// <summary>
	/// Blocks until the server has stopped.
	/// </summary>
	public void Dispose() { App.StopAsync().Wait(); }
}

// The `examples` scene driven as a user would: clicks, typed fields, the ` key; the screen read as `show` lists it.
public class PlatformTests : IClassFixture<ApiServer>, IDisposable
{
	readonly ApiServer server;
	/// <summary>
	/// xUnit builds a new instance for each test, so this holds the settings from before that test,
	/// and Dispose restores them.
	/// </summary>
	readonly Settings saved = Scenes.settings;

	public PlatformTests(ApiServer s) { server = s; }

	public void Dispose() { Scenes.settings = saved; }

	// A fresh start of the scene against the server (statics cleared as a new player process has them).
	void Open(string secretKey = "local-secret-key")
	{
		Scenes.settings = new Settings { apiUrl = server.ApiUrl, secretKey = secretKey };
		// isReady and the three addresses are static and would otherwise keep the values from the
		// previous test; the startup test checks that they are set again.
		drClient.isReady = false;
		MasterServer.ipAddress = Network.natFacilitatorIP = Network.connectionTesterIP = null;
		Play.Scene("examples");
		// A short wait lets the scene run its first frames; right after it the client still shows
		// its initializing text.
		Play.Do("wait 0.02");
	}

	// Opens the scene, waits for the button bar, opens the console (its lines stay on screen) and a sample window.
	void Window(string button)
	{
		Open();
		Shown("button \"Hide\"");
		Play.Do("key BackQuote", "click " + button);
	}

	// Runs frames (at most 5 s) until the screen satisfies ok; returns it.
	static string Until(Func<string, bool> ok)
	{
		string s = Host.Show();
		// 50 waits of 0.1 s make the 5 s limit. The last screen is returned even when ok never
		// held, so callers have to assert for themselves.
		for (int i = 0; i < 50 && !ok(s); i++) { Play.Do("wait 0.1"); s = Host.Show(); }
		return s;
	}

	static string Shown(string text)
	{
		string s = Until(x => x.Contains(text));
		// On a timeout this fails, and the message contains the last screen.
		Assert.Contains(text, s);
		return s;
	}

	/// <summary>
	/// Regex.Escape makes the text match literally, and the count is of non-overlapping
	/// occurrences.
	/// </summary>
	static int Count(string s, string text) { return Regex.Matches(s, Regex.Escape(text)).Count; }

	[Fact]
	public void ClientStartsStandaloneWithTestUserFetchesProfileResolvesServersThenShowsButtonBar()
	{
		Open();
		Assert.Contains("drClient Initializing...", Host.Show());
		string s = Shown("button \"Hide\"");
		foreach (string b in new[] { "Console (Press `)", "Users", "Leaderboard", "Social Publishing", "Data Store", "Achievements" })
			Assert.Contains("button \"" + b + "\"", s);
		Assert.True(drClient.isReady);
		Assert.Equal(drPlatform.Standalone, drClient.platform);
		Assert.Equal("https://tester:tester-pass@" + server.ApiUrl, drClient.apiUrl);
		Assert.Equal("tester", drClient.profiles.GetLocalUser().GetName());
		Assert.Equal("127.0.0.1", MasterServer.ipAddress);
		Assert.Equal("127.0.0.1", Network.natFacilitatorIP);
		Assert.Equal("127.0.0.1", Network.connectionTesterIP);
		// A second client (statics outlive it) keeps the address.
		var c = ((drClient)UnityEngine.Object.FindObjectOfType(typeof(drClient))).transform;
		// The copy starts its own client alongside the first one.
		UnityEngine.Object.Instantiate(c.gameObject, c.position, c.rotation);
		Play.Do("wait 0.02");
		Assert.Equal("https://tester:tester-pass@" + server.ApiUrl, drClient.apiUrl);
	}

	[Fact]
	public void ConsoleTogglesByKeyAndButtonAndClearEmptiesIt()
	{
		Open();
		Shown("button \"Hide\"");
		Play.Do("key BackQuote");
		Assert.Contains("window \"solvoBex Error Console\"", Host.Show());
		Assert.Contains("label \"Using platform: Standalone\"", Host.Show());
		Play.Do("key BackQuote");
		Assert.DoesNotContain("Error Console", Host.Show());
		// The button opens the console just as the key does.
		Play.Do("click Console (Press `)", "wait 0.02");
		Assert.Contains("label \"Using app platform: solvobex\"", Host.Show());
		Play.Do("click Clear", "wait 0.02");
		Assert.Contains("Error Console", Host.Show());
		// Clear removes the lines but leaves the window open.
		Assert.DoesNotContain("label \"Using", Host.Show());
	}

	[Fact]
	public void UsersShowsLocalProfileAndFetchesProfileByIdOnFirstPressRefusingIdBelowOne()
	{
		Window("Users");
		Play.Do("click Get Local User Profile");
		string s = Shown("label \"Username: tester\"");
		Assert.Contains("label \"Id: 1\"", s);
		Assert.Contains("label \"Email: tester@example.com\"", s);
		Play.Do("type 0 2", "click Get Profile");
		s = Shown("label \"Username: alice\"");
		Assert.Contains("label \"Reg Date: 2010-06-03\"", s);
		Play.Do("type 0 0", "click Get Profile");
		Shown("Error: Could not fetch profile, invalid userId of 0");
		// Typing abc over the 2 leaves the field showing 0, so non-numeric input is stored as 0.
		Play.Do("type 0 2", "type 0 abc", "wait 0.02");
		Assert.Contains("textfield #0 \"0\"", Host.Show());
		// Searches the whole log, so no exception may appear at any point in the test.
		Assert.False(Play.Saw("Exception"));
	}

	[Fact]
	public void LeaderboardFetchesTopPageAndPostsScoreWithThreeValuesShowingRankedPage()
	{
		Window("Leaderboard");
		Play.Do("type 0 1", "click Fetch Leaderboard");
		string s = Shown("label \"alice\"");
		Assert.Contains("label \"Coins\"", s);
		Assert.Contains("label \"120\"", s);
		Assert.Contains("label \"bob\"", s);
		// Fields 2 to 4 hold the three values posted; the reply page must list tester along with
		// 777 and a 3.
		Play.Do("type 2 4", "type 3 9", "type 4 777", "click Post Score");
		s = Shown("label \"777\"");
		Assert.Contains("label \"tester\"", s);
		Assert.Contains("label \"3\"", s);
		// An empty field also reads back as 0.
		Play.Do("type 0", "wait 0.02");
		Assert.Contains("textfield #0 \"0\"", Host.Show());
		Assert.False(Play.Saw("Exception"));
	}

	[Fact]
	public void PublishAchievementHandsItToThePage()
	{
		Window("Social Publishing");
		Play.Do("type 0 2", "click Publish Achievement", "wait 1");
		// Blank arguments appear as nothing between the commas.
		Assert.True(Play.Saw("ExternalCall jsAPI_SocialPublish(Sharpshooter, Hit 50 targets., , icons/sharpshooter.png, , tester got the Sharpshooter achievement!)"));
		// An unknown id publishes nothing, not the achievement fetched before.
		Play.Do("type 0 9", "click Publish Achievement");
		Shown("Error: drAchievements.FetchAchievement() drAPI Exception");
		Play.Do("wait 0.1");
		// Exactly one ExternalCall, the first publish, is in the log after the failed lookup.
		Assert.Single(Play.Log, l => l.Contains("ExternalCall"));
		Assert.False(Play.Saw("Exception"));
	}

	[Fact]
	public void DataStoreSavesAndLoadsMineAndAnotherUsersWithTheirName()
	{
		Window("Data Store");
		Play.Do("type 0 7", "type 1 1500", "type 2 30", "type 3 90", "click Save My Data");
		Shown("Success: Saved your data.");
		Play.Do("click Load My Data");
		// In a verbatim string \n stays a backslash and n, matching how show prints line breaks
		// inside a label.
		Shown(@"Player: tester\nLevel: 7\nEXP: 1500\nMoney: 30\nHealth: 90");
		// Buttons are clicked by label, and the label carries the id typed into field 4.
		Play.Do("type 0 5", "type 4 3", "click Save Data For User 3");
		Shown("Success: Saved user's data.");
		Play.Do("type 5 3", "click Load User 3's Data");
		// EXP 1500 comes from field 1, which still holds the earlier value.
		Shown(@"Player: bob\nLevel: 5\nEXP: 1500");
		Play.Do("type 5 2", "click Load User 2's Data");
		Shown(@"Player: alice\nLevel: 4\nEXP: 1200");
		Assert.False(Play.Saw("Exception"));
	}

	[Fact]
	public void AchievementsAwardListMineAUsersAndLookUpById()
	{
		Window("Achievements");
		Play.Do("type 0 3", "click Award Achievement");
		// The text stops after Date:, so any date is accepted.
		Shown(@"Name: Survivor\nDescription: Last two minutes.\nIcon: icons/survivor.png\nDate: ");
		Play.Do("click Get My Achievements");
		// Counts rather than checking for the text, because the award message already shows
		// Survivor once.
		Until(x => Count(x, "Name: Survivor") == 2);
		Assert.Equal(2, Count(Host.Show(), "Name: Survivor"));
		Play.Do("type 2 1", "click Lookup Achievement");
		// The doubled quote is one literal quote, so the label must end right after the icon path.
		Shown(@"Name: First Steps\nDescription: Play your first game.\nIcon: icons/first-steps.png""");
		Play.Do("type 1 2", "click Get User's Achievements");
		string s = Shown("Name: Sharpshooter");
		// First Steps appears twice, once from the lookup and once in user 2's list.
		Assert.Equal(2, Count(s, "Name: First Steps"));
		// Looked up before, not yet held: still awarded.
		Play.Do("type 0 1", "click Award Achievement");
		Shown("Awarded achievement: {\"id\":1");
		Play.Do("type 0", "wait 0.02");
		Assert.Contains("textfield #0 \"0\"", Host.Show());
		Assert.False(Play.Saw("Exception"));
	}

	[Fact]
	public void EachButtonShowsItsWindowAloneASecondPressOrHideHidesIt()
	{
		string[] windows = { "Users", "Leaderboard", "Social Publishing", "Data Store", "Achievements" };
		Open();
		Shown("button \"Hide\"");
		foreach (string w in windows)
		{
			Play.Do("click " + w, "wait 0.02");
			// Every window line is cut at its last space, so the check needs exactly one window,
			// the one just clicked.
			Assert.Equal(new[] { "window \"" + w + "\"" }, Host.Show().Split('\n').Where(l => l.StartsWith("window")).Select(l => l.Substring(0, l.LastIndexOf(' '))));
			Play.Do("click " + w, "wait 0.02");
			Assert.DoesNotContain("window", Host.Show());
		}
		Play.Do("click Users", "click Hide", "wait 0.02");
		Assert.DoesNotContain("window", Host.Show());
		// Hide closes the window but the button bar stays.
		Assert.Contains("button \"Hide\"", Host.Show());
	}

	[Fact]
	public void WrongSecretKeyGetsSignatureErrorLoggedAndClientNeverReady()
	{
		Open("wrong-key");
		Play.Do("key BackQuote");
		string s = Shown("Error: Invalid version id or signature.");
		Assert.Contains("drClient Initializing...", s);
		// With a bad signature the client stays at initializing and never becomes ready.
		Assert.False(drClient.isReady);
	}

	[Fact]
	public void UnknownUserIsLoggedByProfilesDataStoreAndAchievements()
	{
		Window("Users");
		Play.Do("type 0 9", "click Get Profile");
		Shown("label \"Error: No user with id 9.\"");
		Play.Do("click Data Store", "type 4 9", "click Save Data For User 9");
		// Both errors stay on screen, the one from the Users window and the one from saving user
		// 9's data.
		Assert.Equal(2, Count(Until(x => Count(x, "Error: No user with id 9.") == 2), "Error: No user with id 9."));
		Play.Do("click Achievements", "type 1 9", "click Get User's Achievements");
		Shown("Error: drAchievements.FetchAchievements() drAPI Exception = No user with id 9.");
	}

	[Fact]
	public void LeaderboardErrorsAreLoggedForUnknownBoardAndUnknownUser()
	{
		Window("Leaderboard");
		Play.Do("type 0 2", "click Fetch Leaderboard");
		string s = Shown("Error: drLeaderboard.FetchScores() could not get scores.");
		Assert.Contains("Error: drLeaderboard.DoGetColumns() could not get columns!", s);
		// No column header is shown when the fetch fails.
		Assert.DoesNotContain("label \"Rank\"", s);
		Play.Do("click Post Score");
		Shown("Error: drLeaderboard.PostScore() could not post score.");
		Play.Do("type 0 1", "type 1 9", "click Post Score");
		Shown(@"Error: drLeaderboard.PostScore() ""No user with id 9.""");
	}

	[Fact]
	public void DataStoreTellsErrorReplyFromSavedDataAndJsonDecodeRefusesNonJson()
	{
		// Called statically, before any scene is loaded.
		Assert.Null(drJSON.JsonDecode("<html>not json</html>"));
		Assert.Null(drJSON.JsonDecode(""));
		Window("Data Store");
		Play.Do("type 5 9", "click Load User 9's Data");
		// For an unknown user the raw error JSON is shown and no Player block appears.
		Shown(@"Error: {""dRError"":{""message"":""No user with id 9.""}}");
		Assert.DoesNotContain("Player:", Host.Show());
		Play.Do("type 5 2", "click Load User 2's Data");
		Shown(@"Player: alice\nLevel: 4\nEXP: 1200\nMoney: 50\nHealth: 80");
	}
}
