using UnityEngine;
using System;
using System.Collections;

[Serializable]
		public class drLeaderboards : MonoBehaviour
{
	/// <summary>
	/// Set to Updating or Posting when a request starts and to Done when it ends, whatever the
	/// outcome; shared by every leaderboard id.
	/// </summary>
	private eLbStatus status;

	/// <summary>
	/// Each element is an ArrayList whose slot 0 is the column Hashtable carrying an "id" key and
	/// whose optional slot 1 is the latest entries list for that id.
	/// </summary>
	private ArrayList leaderboards;

	/// <summary>
	/// Up to three extra values sent as val1..val3 with a score; PostScore replaces the whole array
	/// on each call.
	/// </summary>
	public string[] vals;

	public drLeaderboards()
	{
		status = eLbStatus.None;
		leaderboards = new ArrayList();
		vals = new string[3];
	}

	public void Awake()
	{
		// This only warns; PostScore still reads just the first three slots.
		if (vals.Length > 3)
			drClient.console.Log("Warning: You may only pass up to 3 values in a leaderboard.");
	}

	public IEnumerator FetchScores(int leaderboardId, int pageSize)
	{
			status = eLbStatus.Updating;
			// The signed text is the key, version, id and page size joined in this order, so id 5
			// with page size 10 appends "510"; changing the order changes the hash.
			var sData = drClient.secretKey + drClient.versionId + leaderboardId + pageSize;
			var hash = drUtil.Sha1(sData);
			var form = new WWWForm();
			form.AddField("_versionId", drClient.versionId);
			form.AddField("_sig", hash);
			form.AddField("id", leaderboardId);
			form.AddField("pageSize", pageSize);
			WWW www = new WWW(drClient.apiUrl + "leaderboard/get-top-page", form);
			yield return www;
			if (www.error != null)
				drClient.console.Log("Error: drLeaderboard.FetchScores() url.error " + www.error);
			else
			{
				var json = drJSON.JsonDecode(www.data);
				// A decoded string means the user has no score, and a Hashtable or null means
				// failure. Only an ArrayList of entries is cached; any other type is dropped
				// without a log.
				if (json is string)
					drClient.console.Log("Error: drLeaderboard.FetchScores(). User has no score.");
				else if (json == null || json.GetType() == typeof(System.Collections.Hashtable))
					drClient.console.Log("Error: drLeaderboard.FetchScores() could not get scores.");
				else if (json.GetType() == typeof(System.Collections.ArrayList))
				{
					CacheEntries(((System.Collections.ArrayList)(json)), leaderboardId);
				}
			}
			// Done is set even after an error, so Embed stops showing Updating... and draws
			// whatever entries were cached before.
			status = eLbStatus.Done;
			yield break;
	}

	public IEnumerator FetchColumns(int leaderboardId)
	{
			var sDataColumns = drClient.secretKey + drClient.versionId + leaderboardId;
			var columnsHash = drUtil.Sha1(sDataColumns);
			var formColumns = new WWWForm();
			formColumns.AddField("_versionId", drClient.versionId);
			formColumns.AddField("_sig", columnsHash);
			formColumns.AddField("id", leaderboardId);
			WWW www = new WWW(drClient.apiUrl + "leaderboard/get-leaderboard-info" , formColumns);
			yield return www;
			// A literal "false" body or undecodable JSON counts as failure; otherwise the body is
			// decoded again and cast to the Hashtable of column names.
			if (www.error != null)
				drClient.console.Log("Error: drLeaderboard.DoGetColumns() url.error = " +
				                    www.error);
			else
				if (www.data == "false" || drJSON.JsonDecode(www.data) == null)
					drClient.console.Log("Error: drLeaderboard.DoGetColumns() could not get columns!");
				else
					CacheColumns( ( (Hashtable)(drJSON.JsonDecode(www.data)) ) , leaderboardId );
			yield break;
	}

	public IEnumerator PostScore(int leaderboardId, int userId, int score, UnityScript.Lang.Array _vals, int pageUp, int pageDown)
	{
		// ToBuiltin converts the script array to string[], which overwrites the field that Awake
		// checked.
		vals = (string[])_vals.ToBuiltin(typeof(string));
		status = eLbStatus.Posting;
		// Signed order is leaderboardId, pageDown, pageUp, score, userId, then each non-null extra
		// value. The same null checks decide which vals enter the hash and the form, so the two
		// stay in step.
		string sData = drClient.secretKey + drClient.versionId + leaderboardId + pageDown + pageUp + score + userId;
		if (vals.Length > 0 && vals[0] != null) sData += vals[0];
		if (vals.Length > 1 && vals[1] != null) sData += vals[1];
		if (vals.Length > 2 && vals[2] != null) sData += vals[2];
		
		var hash = drUtil.Sha1(sData);
		var form = new WWWForm();
		form.AddField("_versionId", drClient.versionId);
		form.AddField("_sig", hash);
		form.AddField("id", leaderboardId);
		form.AddField("pageDown", pageDown);
		form.AddField("pageUp",pageUp);
		form.AddField("score", score);
		form.AddField("userId", userId);
		if (vals.Length > 0 && vals[0] != null) form.AddField("val1", vals[0]);
		if (vals.Length > 1 && vals[1] != null) form.AddField("val2", vals[1]);
		if (vals.Length > 2 && vals[2] != null) form.AddField("val3", vals[2]);
		WWW www = new WWW (drClient.apiUrl + "leaderboard/post-score" , form);
		yield return www;
		
		if (www.error != null)
			drClient.console.Log("Error: drLeaderboard.PostScore() www.error " +
			                    www.error);
		else
			if (www.data == "false")
				drClient.console.Log("Error: drLeaderboard.PostScore() could not post score.");
			else
			{
				var json = drJSON.JsonDecode(www.data);
				// On success the reply is a Hashtable, and its "pagedRank" list replaces the
				// cached entries for this leaderboard.
				if (json == null || json.GetType() == typeof(string))
					drClient.console.Log("Error: drLeaderboard.PostScore() " + www.data);
				else if (json.GetType() == typeof(System.Collections.Hashtable))
					CacheEntries((System.Collections.ArrayList)((Hashtable)(json))["pagedRank"], leaderboardId);
			}
		status = eLbStatus.Done;
		yield break;
	}

	public void CacheColumns(Hashtable columns, int leaderboardId)
	{
		// The id is written into the column table so later lookups can match it. If a record for
		// this id already exists, the new columns are discarded.
		columns["id"] = leaderboardId;
		foreach (ArrayList lb in leaderboards)
		{
			Hashtable lbColumns = (Hashtable)lb[0];
			if (Convert.ToInt32(lbColumns["id"]) == Convert.ToInt32(columns["id"]))
				return;
		}
		var cols = new ArrayList();
		cols.Add(columns);
		leaderboards.Add(cols);
	}

	/// <summary>
	/// Stores entries in slot 1 of the matching record, replacing an older page. If FetchColumns
	/// has not cached that id yet, nothing is stored.
	/// </summary>
	public void CacheEntries(ArrayList entries, int leaderboardId)
	{
		foreach (ArrayList lb in leaderboards)
		{
			Hashtable lbColumns = (Hashtable) lb[0];
			if (Convert.ToInt32(lbColumns["id"]) == leaderboardId)
			{
				if (lb.Count > 1)
				{
					lb[1] = entries;
					Debug.Log(lb[0] + " " + lb[1] + " " + Time.time);
				}
				else
					lb.Add(entries);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the whole record, either [columns] or [columns, entries], or null when the id was
	/// never cached.
	/// </summary>
	public ArrayList GetCachedLeaderboard(int leaderboardId)
	{
		foreach (ArrayList lb in leaderboards)
		{
			Hashtable lbColumns = (Hashtable)lb[0];
			if (Convert.ToInt32(lbColumns["id"]) == leaderboardId)
				return lb;
		}
		return null;
	}

	public eLbStatus GetStatus()
	{
		return status;
	}

	/// <summary>
	/// Uses GUILayout, so it must run inside OnGUI. It draws nothing until both columns and entries
	/// are cached for the id, and each column is 80 pixels wide.
	/// </summary>
	public void Embed(int leaderboardId)
	{
		float w = 80;
		
		ArrayList lb = GetCachedLeaderboard(leaderboardId);
		if (lb != null && lb.Count > 1)
		{
			Hashtable lbColumns = (Hashtable) lb[0];
			ArrayList lbEntries = (ArrayList) lb[1];

			GUILayout.BeginHorizontal();
			GUILayout.Label("Rank", GUILayout.Width(w));
			GUILayout.Label("Name", GUILayout.Width(w));
			GUILayout.Label("Score", GUILayout.Width(w));
			// Header names come from val1Name..val3Name in the column table and line up with the
			// val1..val3 keys read from each entry row.
			GUILayout.Label(lbColumns["val1Name"].ToString(), GUILayout.Width(w));
			GUILayout.Label(lbColumns["val2Name"].ToString(), GUILayout.Width(w));
			GUILayout.Label(lbColumns["val3Name"].ToString(), GUILayout.Width(w));
			GUILayout.EndHorizontal();

			if (status == eLbStatus.Updating)
				GUILayout.Label("Updating...");
			else if (status == eLbStatus.Posting)
				GUILayout.Label("Posting...");
			else if (status == eLbStatus.Done)
			{
				// A null list, as stored when a post reply lacks pagedRank, shows No scores!
				// instead of rows.
				if (lbEntries != null)
				{
					foreach (Hashtable entry in lbEntries)
					{
						GUILayout.BeginHorizontal();
						GUILayout.Label(entry["rank"].ToString(), GUILayout.Width(w));
						GUILayout.Label(entry["username"].ToString(), GUILayout.Width(w));
						GUILayout.Label(entry["score"].ToString(), GUILayout.Width(w));
						GUILayout.Label(entry["val1"].ToString(), GUILayout.Width(w));
						GUILayout.Label(entry["val2"].ToString(), GUILayout.Width(w));
						GUILayout.Label(entry["val3"].ToString(), GUILayout.Width(w));
						GUILayout.EndHorizontal();
					}
				}
				else
					GUILayout.Label("No scores!");
			}
		}
	}
}
