using UnityEngine;
using System.Collections;

public class OpenFeint : MonoBehaviour {
	static OpenFeint _singleton;

	/// <summary>
	/// Commands are only posted when this returns true. Off-device, postCommand returns without
	/// writing anything.
	/// </summary>
	public bool IsiPhone() {
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}
	
	#region Leaderboard
	/***********
	 * @submitHighscore_forLeaderboard 
	 * EFFECT	: It submits a Highscore to a Leaderboard specified by the user
	 * INPUT    : The new score and the name of the leaderboard to change
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function is called to submit new highscores
	 * *********/
	public void submitHighscore_forLeaderboard(int score, string leaderboardId) {
		// Fields are joined with '|' and nothing is escaped, so a '|' inside an id would read as
		// an extra separator.
		StartCoroutine(postCommand("submitHighscore_forLeaderboard|" + score + "|" + leaderboardId));
	}
	
	/***********
	 * @submitHighscore_withDisplayText_forLeaderboard 
	 * EFFECT	: It submits a Highscore to a Leaderboard specified by the user with a custom 
	 * 			  score display (use submitHighscore_forLeaderboard if you want to display the 
	 * 			  highscore as numeric value)
	 * INPUT    : The new score and the name of the leaderboard to change
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function is called to submit new highscores
	 * *********/
	public void submitHighscore_withDisplayText_forLeaderboard(int score, string displayText, string leaderboardId) {
		// With score 120, text "2:00" and board "b1", this sends
		// "submitHighscore_withDisplayText_forLeaderboard|120|2:00|b1".
		StartCoroutine(postCommand("submitHighscore_withDisplayText_forLeaderboard|" + score + "|" + displayText + "|" + leaderboardId));
	}
	#endregion
	
	#region Misc
	/***********
	 * @unlockAchievement 
	 * EFFECT	: It tells OpenFeint to unlock a given achievement
	 * INPUT    : The id of the achievement to unlock
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function is called to unlock achievements
	 * *********/
	public void unlockAchievement(string achievementId) {
		StartCoroutine(postCommand("unlockAchievement|" + achievementId));
	}
	
	/***********
	 * @postSocial 
	 * EFFECT	: It tells OpenFeint to post to the social feeds
	 * INPUT    : The text to post to the social interfaces
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function is called to post to the social feed/s
	 * *********/
	public void postSocial(string text) {
		StartCoroutine(postCommand("postSocial|" + text));
	}
	#endregion
	
	#region Launch
	/***********
	 * @launchDashboard 
	 * EFFECT	: It tells OpenFeint to launch the OpenFeint Dashboard
	 * INPUT    : An id passed along with the command
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function should be called to display the OpenFeint Dashboard
	 * *********/
	public void launchDashboard(string leaderboardId) {
		PlayerPrefs.SetString("OFCommand", "launchDashboard|" + leaderboardId);
	}
	#endregion
	
	#region Video/Music
	/***********
	 * @playMovie 
	 * EFFECT	: It tells the game to play a movie located in the specified path
	 * INPUT    : The path for the movie to play
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function is called when we want to play movies in our game
	 * *********/
	public void playMovie(string name) {
		StartCoroutine(postCommand("playMovie|" + name));
	}
	
	
	/***********
	 * @playMusic 
	 * EFFECT	: It tells the game to play a music located in a given path with a given 
	 * 			  volume
	 * INPUT    : The path for the music to play and it's volume
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function is called when we want to play the bg music
	 * *********/
	public void playMusic(string name, float volume) {
		//Take care of muted music
		if (PlayerPrefs.GetInt("Muted", 0) == 1) {
			muteMusic();
		} else {
			unmuteMusic();
		}
		
		StartCoroutine(postCommand("playMusic|" + name + "|" + volume));
	}
	#endregion
	
	#region ToolBar
	/***********
	 * @launchDashboardWithAcievements 
	 * EFFECT	: It tells OpenFeint to launch the OpenFeint Dashboard tab with the achievements
	 * INPUT    : Nothing is passed
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function should be called to display the OpenFeint Dashboard
	 * *********/
	public void launchDashboardWithAcievements() {
		StartCoroutine(postCommand("launchDashboardWithAchievements"));
	}
	
	
	/***********
	 * @muteMusic 
	 * EFFECT	: It tells the game to mute the background music
	 * INPUT    : Nothing is passed in
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function should be called to mute the background music
	 * *********/
	public void muteMusic() {
		// The flag persists in PlayerPrefs, so playMusic can reapply it in later sessions.
		PlayerPrefs.SetInt("Muted", 1);
		StartCoroutine(postCommand("muteMusic"));
	}
	
	
	/***********
	 * @unmuteMusic 
	 * EFFECT	: It tells the game to unmute the background music
	 * INPUT    : Nothing is passed in 
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function should be called to unmute the background music
	 * *********/
	public void unmuteMusic() {
		PlayerPrefs.SetInt("Muted", 0);
		StartCoroutine(postCommand("unmuteMusic"));
	}

	/***********
	 * @finishLoad 
	 * EFFECT	: It tells iPhone to finish the load and take this game from its loading screen
	 * INPUT    : Nothing is passed in 
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function should be called when pretty much everything is loaded
	 * *********/
	public void finishLoad() {
		StartCoroutine(postCommand("unityFinishLoad"));
	}

	
	/***********
	 * @setMusicVolume 
	 * EFFECT	: It tells iPhone to change the volume of the music
	 * INPUT    : The volume that the iPhone should change to
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function should be called to change the volume
	 * *********/
	public void setMusicVolume(float v) {
		PlayerPrefs.SetString("OFCommand", "musicVolume|" + v);
	}
	
	/***********
	 * @logEvent 
	 * EFFECT	: It logs a custom event to flurry
	 * INPUT    : Test String for the analytics tool
	 * *********/
	public void logEvent(string eventText) {
		StartCoroutine(postCommand("flurryLog|" + eventText));
	}
	#endregion

	#region Execution
	/***********
	 * @Start 
	 * EFFECT	: This function is called before the first frame update
	 * INPUT    : Nothing is passed to the function
	 * OUTPUT	: Nothing is returned
	 * CALLED TO: This function registers the first instance as the singleton
	 * *********/
	public void Start() {
		// Only the first instance to run Start becomes the singleton. Later instances still work
		// but are not reachable through it.
		if (_singleton != null) {
			return;
		}
		
		_singleton = this;
	}
	
	public void openUrl(string url) {
		StartCoroutine(postCommand("openUrl|" + url));
	}
	#endregion

	#region static
	/// <summary>
	/// This stays null until some instance has run Start.
	/// </summary>
	public static OpenFeint singleton{
		get {return _singleton;}
	}
	#endregion

	#region tech
	/// <summary>
	/// "OFCommand" is a single-slot mailbox. Each call runs as its own coroutine and polls about
	/// once per frame until the key is gone, then writes its command. Several pending calls
	/// therefore race for the slot, and a coroutine stops if this component is disabled or
	/// destroyed.
	/// </summary>
	IEnumerator postCommand(string cmd) {
		if(Application.isEditor || !IsiPhone()) {yield break;}
		//Make sure we finish the last one
		while(PlayerPrefs.HasKey("OFCommand")) {
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		PlayerPrefs.SetString("OFCommand", cmd);
	}
	#endregion
}
