/*
 * Draws one GUI window with four side-by-side columns: award an achievement, list the local user's
 * achievements, list another user's achievements by user ID, and look up one achievement by ID.
 * Each button starts a coroutine that waits on the matching drClient.achievements call and then
 * copies the result into a field. The window draws from those fields on later GUI passes, so a
 * column's result appears only once its coroutine has finished, and it stays until the next
 * request replaces it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class drAchievementsExample : MonoBehaviour
{
	int achievementId;
	int userId;
	int achievementLookupId;

	//output
	Hashtable latestAchievement;
	Hashtable achievement;

	ArrayList myAchievements;
	ArrayList achievements;

	Vector2 consoleScrollPosition;

	public void OnGUI()
	{
		if(drClient.guiSkin)	GUI.skin = drClient.guiSkin;
		// The window starts 10% in from the left and 15% down, and is 80% of the screen in each
		// direction; on a 1000x800 screen that gives x=100, y=120, w=800, h=640.
		GUI.Window(0, new Rect(Screen.width * 0.1f, Screen.height * 0.15f, Screen.width * 0.8f, Screen.height * 0.8f), Achievements, "Achievements");
	}

	public void Achievements(int id)
	{
		// The scroll offset is kept in a field because OnGUI rebuilds the layout on every call,
		// and a local value would reset each time.
		consoleScrollPosition = GUILayout.BeginScrollView(consoleScrollPosition);

		GUILayout.BeginHorizontal();

			GUILayout.BeginVertical();
				GUILayout.Label("Latest Achievement");
				// A key missing from the Hashtable yields null, which string concatenation shows
				// as empty text.
				if(latestAchievement != null) GUILayout.Label("Name: " + latestAchievement["name"] + "\n" +
							  				  "Description: " + latestAchievement["description"] + "\n" +
							  				  "Icon: " + latestAchievement["icon"] + "\n" + 
							  				  "Date: " + latestAchievement["date"]);

				// Text that is not an integer, including an empty field, reads as 0.
				GUILayout.Label("Achievement ID: ");	int.TryParse(GUILayout.TextField(achievementId.ToString()), out achievementId);
				// The coroutine gets the ID as it is at the moment of the click, so later edits to
				// the box do not affect a request already started.
				if(GUILayout.Button("Award Achievement"))	StartCoroutine( Award(achievementId) );
			GUILayout.EndVertical();


			GUILayout.BeginVertical();
				GUILayout.Label("My Achievements");
				if(myAchievements != null)
				{
				// Each element is cast to Hashtable by the foreach, so any other element type
				// would throw InvalidCastException while drawing.
				foreach(Hashtable h in myAchievements)
					GUILayout.Label("Name: " + h["name"] + "\n" +
						   		    "Description: " + h["description"] + "\n" +
							   		"Icon: " + h["icon"] + "\n" + 
							   		"Date: " + h["date"]);
				}

				if(GUILayout.Button("Get My Achievements"))	StartCoroutine( GetMyAchievements() );
			GUILayout.EndVertical();

			GUILayout.BeginVertical();
				GUILayout.Label("A User's Achievements");

				if(achievements != null)
				{
				foreach(Hashtable h in achievements)
					GUILayout.Label("Name: " + h["name"] + "\n" +
							   		   "Description: " + h["description"] + "\n" +
							   		   "Icon: " + h["icon"] + "\n" + 
							   		   "Date: " + h["date"]);
				}

				GUILayout.Label("User ID: ");	int.TryParse(GUILayout.TextField(userId.ToString()), out userId);
				if(GUILayout.Button("Get User's Achievements"))	StartCoroutine( GetAchievementsByUser(userId) );
			GUILayout.EndVertical();

			GUILayout.BeginVertical();
				GUILayout.Label("Lookup Achievement");
				// Unlike the other three columns, the lookup result shows no date.
				if(achievement != null) GUILayout.Label("Name: " + achievement["name"] + "\n" +
							  			"Description: " + achievement["description"] + "\n" +
							   			"Icon: " + achievement["icon"]);

				GUILayout.Label("Achievement ID: ");	int.TryParse(GUILayout.TextField(achievementLookupId.ToString()), out achievementLookupId);
				if(GUILayout.Button("Lookup Achievement"))	StartCoroutine( GetAchievement(achievementLookupId) );
			GUILayout.EndVertical();

		GUILayout.EndHorizontal();

		GUILayout.EndScrollView();
	}

	//Award an achievement
	public IEnumerator Award(int achievId)
	{
		yield return drClient.achievements.Award(achievId);
		// The result is read only after the yielded award call has run, so the getter sees the
		// state left by that call.
		latestAchievement = drClient.achievements.GetLatestAchievement();
	}

	//Fetch my achievements
	public IEnumerator GetMyAchievements()
	{
		yield return drClient.achievements.FetchMyAchievements();
		myAchievements = drClient.achievements.GetMyAchievements();
	}

	//Fetch a user's achievements
	public IEnumerator GetAchievementsByUser(int uid)
	{
		yield return drClient.achievements.FetchAchievements(uid);
		achievements = drClient.achievements.GetAchievements();
	}

	//Fetch a specific achievement
	public IEnumerator GetAchievement(int achievId)
	{
		yield return drClient.achievements.FetchAchievement(achievId);
		achievement = drClient.achievements.GetAchievement();
	}
}
