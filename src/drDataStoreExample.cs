/*
 * Draws a GUI window for saving four integer values as JSON, either for the local user or for a
 * typed user ID, and for loading stored data back. The save paths build a Hashtable with keys
 * Level, Exp, Money and Health, encode it with drJSON and start a data-store coroutine without
 * waiting on its result. The load paths wait on the data store, decode the returned JSON into a
 * Hashtable and keep it in a field that later GUI passes display.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class drDataStoreExample : MonoBehaviour
{
	int level = 0;
	int exp = 0;
	int money;
	int health;

	Hashtable loadedData;
	Hashtable loadedDataById;

	int saveId;
	int loadId;

	public void OnGUI()
	{
		if(drClient.guiSkin)	GUI.skin = drClient.guiSkin;
		GUI.Window(0, new Rect(Screen.width * 0.1f, Screen.height * 0.15f, Screen.width * 0.8f, Screen.height * 0.8f), DataStoring, "Data Store");
	}

	public void DataStoring(int id)
	{
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
				GUILayout.Label("SAVE DATA");

				// An empty or non-numeric field reads as 0.
				GUILayout.Label("Level");	int.TryParse(GUILayout.TextField(level.ToString()), out level);
				GUILayout.Label("Exp: ");	int.TryParse(GUILayout.TextField(exp.ToString()), out exp);
				GUILayout.Label("Money: "); int.TryParse(GUILayout.TextField(money.ToString()), out money);
				GUILayout.Label("Health: ");	int.TryParse(GUILayout.TextField(health.ToString()), out health);

				if(GUILayout.Button("Save My Data"))	Save();

				GUILayout.Label("Other User ID: ");	int.TryParse(GUILayout.TextField(saveId.ToString()), out saveId);
				if(GUILayout.Button("Save Data For User "+ saveId.ToString()))	SaveById(saveId);

			GUILayout.EndVertical();

			GUILayout.BeginVertical();

				GUILayout.Label("LOAD DATA");

				// These key names must match the ones Save and SaveById write, or the labels show
				// empty values.
				if(loadedData != null) GUILayout.Label("Player: " + drClient.profiles.GetLocalUser().GetName() + "\n" +
					"Level: " + loadedData["Level"] + "\n" +
					"EXP: " + loadedData["Exp"] + "\n" +
					"Money: " + loadedData["Money"] + "\n" +
					"Health: " + loadedData["Health"]);

				if(GUILayout.Button("Load My Data"))	StartCoroutine( Load() );

				// Names the user whose data was loaded, whatever the box holds now.
				if(loadedDataById != null) GUILayout.Label("Player: " + drClient.profiles.GetUserProfileByID(drClient.dataStore.GetLoadedDataUserId()).GetName() + "\n" +
					"Level: " + loadedDataById["Level"] + "\n" +
					"EXP: " + loadedDataById["Exp"] + "\n" +
					"Money: " + loadedDataById["Money"] + "\n" +
					"Health: " + loadedDataById["Health"]);				

				GUILayout.Label("User ID: ");	int.TryParse(GUILayout.TextField(loadId.ToString()), out loadId);
				if(GUILayout.Button("Load User "+ loadId.ToString() + "'s Data"))	StartCoroutine( LoadById(loadId) );

			GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}

	public void Save()
	{
		Hashtable myHash = new Hashtable();
		myHash.Add("Level",level);
		myHash.Add("Exp",exp);
		myHash.Add("Money",money);
		myHash.Add("Health",health);

		string myHashJson = drJSON.JsonEncode(myHash);

		// The save coroutine is started and Save returns at once, so nothing here observes whether
		// the save succeeded.
		StartCoroutine(drClient.dataStore.Save(myHashJson));
	}

	public IEnumerator Load()
	{
		yield return drClient.dataStore.Load();
		string loadedDataJson = drClient.dataStore.GetLoadedData();
		// If decoding yields null, loadedData becomes null and the panel is hidden; a decoded
		// value that is not a Hashtable makes this cast throw.
		loadedData = (Hashtable)drJSON.JsonDecode(loadedDataJson);
	}

	/// <summary>
	/// The parameter shadows the saveId field, but it receives that field's value from the button.
	/// </summary>
	public void SaveById(int saveId)
	{
		Hashtable myHash = new Hashtable();
		myHash.Add("Level",level);
		myHash.Add("Exp",exp);
		myHash.Add("Money",money);
		myHash.Add("Health",health);

		string myHashJson = drJSON.JsonEncode(myHash);

		StartCoroutine(drClient.dataStore.SaveById(saveId, myHashJson));
	}

	public IEnumerator LoadById(int userId)
	{
		// The profile is fetched first because the window reads this user's name through
		// GetUserProfileByID as soon as loadedDataById is set.
		yield return drClient.profiles.FetchUserProfile(userId);
		yield return drClient.dataStore.LoadById(userId);
		string loadedDataJson = drClient.dataStore.GetLoadedDataById();

		loadedDataById = (Hashtable)drJSON.JsonDecode(loadedDataJson);
	}
}
