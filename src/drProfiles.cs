/*
 * Fetches user profiles from the web API and keeps every parsed user in drUsers, reusing an entry
 * when the same id arrives again. FetchUserProfile starts a request at once unless another is
 * Busy, in which case the id is queued. Update then starts queued ids one per frame and marks the
 * status Done once the queue is empty. Both the local request and the per-id request sign the
 * secret key, version and platform, adding the user id for the latter, and pass the reply to
 * ParseUserProfile.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
		public class drProfiles : MonoBehaviour
{
	private drUser localUser;
	public UnityScript.Lang.Array drUsers;
	private string userFetchStatus;
	/// <summary>
	/// Ids waiting while a fetch is Busy; each id appears only once.
	/// </summary>
	private UnityScript.Lang.Array userFetchIdQueue;
	/// <summary>
	/// DoFetchUserProfile reads this when it starts, so every caller sets it before starting that
	/// coroutine.
	/// </summary>
	private int userFetchId;

	public drProfiles()
	{
		drUsers = new UnityScript.Lang.Array();
		userFetchStatus = "None";
		userFetchIdQueue = new UnityScript.Lang.Array();
		userFetchId = 0;
	}

	public void Update()
	{
		// Only an empty queue sets Done, so the status stays Busy while ids remain, even after
		// their requests finish.
		if (userFetchStatus != "Done")
			if (userFetchIdQueue.Count > 0)
			{
				userFetchId = Convert.ToInt32(userFetchIdQueue[0]);
				userFetchIdQueue.RemoveAt(0);
				StartCoroutine(DoFetchUserProfile());
			}
			else
				userFetchStatus = "Done";
	}

	public IEnumerator FetchLocalUserProfile()

	{		userFetchStatus = "Busy";
			var sData = drClient.secretKey + drClient.versionId + drClient.appPlatform;
			var hash = drUtil.Sha1(sData);
			var form = new WWWForm();
			form.AddField("_versionId", drClient.versionId);
			form.AddField("_sig", hash);
			form.AddField("platform", drClient.appPlatform);
			WWW www = new WWW(drClient.apiUrl + "profiles/get-my-profile", form);
			yield return www;
			// On a network error localUser keeps its earlier value; otherwise it takes the parse
			// result, which is null for a bad or errored reply.
			if (www.error != null)
				drClient.console.Log("Error: Could not fetch user profile, " + www.error);
			else
				localUser = ParseUserProfile(www.data);
			userFetchStatus = "Done";
			yield break;
	}

	public Coroutine FetchUserProfile(int id)
	{
		if (userFetchStatus == "Busy")
		{
			if (userFetchIdQueue.IndexOf(id) == -1)
				userFetchIdQueue.Add(id);
			// Returns null instead of a Coroutine, so a caller that yields on it does not wait for
			// the queued fetch.
			return null;
		}
		else
		{
			userFetchId = id;
			return StartCoroutine(DoFetchUserProfile());
		}
	}

	public IEnumerator DoFetchUserProfile()
	{
		// Ids below 1 are rejected before the status changes to Busy.
		if (userFetchId < 1)
		{
			drClient.console.Log("Error: Could not fetch profile, invalid userId of " + userFetchId);
			yield break;
		}
		userFetchStatus = "Busy";
		var sData = drClient.secretKey + drClient.versionId + drClient.appPlatform + userFetchId;
		var hash = drUtil.Sha1(sData);
		var form = new WWWForm();
		form.AddField("_versionId", drClient.versionId);
		form.AddField("_sig", hash);
		form.AddField("platform", drClient.appPlatform);
		form.AddField("userId", userFetchId);
		WWW www = new WWW(drClient.apiUrl + "profiles/get-profile" , form);
		yield return www;
		if (www.error != null)
			drClient.console.Log("Error: Could not fetch profile, " + www.error);
		else
		{
			drClient.console.Log("Success: Fetched profile, " + www.data);
			// The parsed user is stored in drUsers but not returned; callers read it with
			// GetUserProfileByID.
			ParseUserProfile(www.data);
		}
		yield break;
	}

	/// <summary>
	/// Returns the user the profile was stored in, or null when it could not be read.
	/// </summary>
	public drUser ParseUserProfile(string sJSON)
	{
		drUser user = null;
		Hashtable oData = drJSON.JsonDecode(sJSON) as Hashtable;
		if (oData == null)
			drClient.console.Log("Error: Could not decode JSON data of user profile.");
		else if (oData["dRError"] != null)
			drClient.console.Log("Error: " + ((Hashtable)oData["dRError"])["message"]);
		else
		{
			// An id of 0 counts as no profile and yields null. A known id updates its existing
			// drUser in place, and a new id is appended to drUsers.
			Hashtable profile = (Hashtable)oData["profile"];
			if (profile == null)
				drClient.console.Log("Error: Could not get profile information.");
			else if (Convert.ToInt32(profile["id"]) != 0)
			{
				var id = Convert.ToInt32(profile["id"]);
				user = GetUserProfileByID(id);
				drClient.console.Log("Success: Fetched local profile " + profile["id"]);
				if (user == null)
				{
					user = new drUser();
					drUsers.Add(user);
				}
				user.ParseUserData(profile);
			}
		}
		return user;
	}

	public drUser GetLocalUser()
	{
		// The local user is the one the local profile fetch stored, whatever was fetched before it.
		if (localUser == null)
		{
			drClient.console.Log("Error: drClient has no users.");
			return null;
		}
		else
			return localUser;
	}

	public drUser GetUserProfileByID(int id)
	{
		foreach (drUser user in drUsers)
		{
			if (user.GetId() == id)
				return user;
		}
		return null;
	}
}
