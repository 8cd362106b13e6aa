/*
 * Runs POST coroutines that save and load one data string, either for the current user or for a
 * given userId. Each request carries _versionId and a _sig made with drUtil.Sha1 over the secret
 * key, the version id and that request's other fields. Outcomes only go to the console. Loaded
 * strings are kept in fields for the getters, so a caller must let Load or LoadById finish before
 * reading them. drClient.Start must already have filled the statics.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class drDataStore : MonoBehaviour {
	private string loadedData = string.Empty;
	private string loadedDataById = string.Empty;
	private int loadedDataUserId;
	
	public IEnumerator Save(string saveData){
		// The key, version and data are joined with no separator. Key "k", version 7 and data
		// "abc" give "k7abc".
		string unhashed = drClient.secretKey + drClient.versionId + saveData;
		string sig = drUtil.Sha1(unhashed);
		WWWForm form = new WWWForm();
		form.AddField("_versionId", drClient.versionId);
		form.AddField("_sig",sig);
		form.AddField("data",saveData);
		WWW url = new WWW(drClient.apiUrl + "datastore/save", form);
		yield return url;
		if(url.error != null){
			drClient.console.Log("Error: drDataStore.Save() url.error = " + url.error);
		}else{
			// Only a body of exactly "1" counts as a success.
			if(url.data == "1"){
				drClient.console.Log("Success: Saved your data.");
			}else{
				drClient.console.Log("Error: Did not save your data.");
			}
		}
		yield return null;
	}

	public IEnumerator Load(){
		string unhashed = drClient.secretKey + drClient.versionId;
		string sig = drUtil.Sha1(unhashed);
		WWWForm form = new WWWForm();
		form.AddField("_versionId", drClient.versionId);
		form.AddField("_sig",sig);
		WWW url = new WWW(drClient.apiUrl + "datastore/get", form);
		yield return url;
		if(url.error != null){
			drClient.console.Log("Error: drDataStore.Load() url.error = " + url.error);
		}else{
			// An empty body leaves any previously loaded data in place.
			if (url.data.Length < 1){
				drClient.console.Log("Error: Did not load data.");
			}else{
				drClient.console.Log("Success: Loaded data.");
				loadedData = url.data;
			}
		}
		yield return null;
	}

    public IEnumerator SaveById( int userId, string saveData ) {
		// Here userId comes last, after the data, so the string differs from Save's even for the
		// same data.
		string unhashed = drClient.secretKey + drClient.versionId + saveData + userId;
		string sig = drUtil.Sha1(unhashed);
        WWWForm form = new WWWForm();
		form.AddField("_versionId", drClient.versionId);
		form.AddField("_sig",sig);
        form.AddField("data", saveData);
        form.AddField("userId", userId);
        WWW url = new WWW(drClient.apiUrl + "datastore/save-by-id", form);
        yield return url;

        if (url.error != null) {
            drClient.console.Log("Error: drDataStore.SaveById() url.error = " + url.error);
        } else {
			// A reply that decodes to a JSON object is treated as an error, and its dRError
			// message is logged.
			object json = drJSON.JsonDecode(url.data);
			if(json is Hashtable){
				drClient.console.Log("Error: " + ((Hashtable)((Hashtable)json)["dRError"])["message"]);
				yield break;
			}else{
				if (url.data == "1") {
					drClient.console.Log("Success: Saved user's data.");
				} else {
					drClient.console.Log("Error: Did not save user's data.");
				}
			}
        }
        yield return null;
    }
	
    public IEnumerator LoadById( int userId ) {
		string unhashed = drClient.secretKey + drClient.versionId + userId;
		string sig = drUtil.Sha1(unhashed);
        WWWForm form = new WWWForm();
		form.AddField("_versionId", drClient.versionId);
		form.AddField("_sig",sig);
        form.AddField("userId", userId);
        WWW url = new WWW(drClient.apiUrl + "datastore/get-by-id", form);
        yield return url;

        if (url.error != null) {
            drClient.console.Log("Error: drDataStore.LoadById() url.error = " + url.error);
        } else {
			object json = drJSON.JsonDecode(url.data);
			// An error needs a dRError key in the reply; the whole body is logged as is.
			if(json is Hashtable && ((Hashtable)json)["dRError"] != null){
				drClient.console.Log("Error: " + url.data);
				yield break;
			}else{
				if (url.data.Length < 1) {
					drClient.console.Log("Error: Did not load user's data.");
				} else {
					drClient.console.Log("Success: Loaded user's data.");
					loadedDataById = url.data;
					// The id is stored with the data so GetLoadedDataUserId shows which user the
					// cached string belongs to.
					loadedDataUserId = userId;
				}
			}
        }
        yield return null;
    }

    public string GetLoadedData(){
        return loadedData;
    }

    public string GetLoadedDataById(){
        return loadedDataById;
    }

    public int GetLoadedDataUserId(){
        return loadedDataUserId;
    }

	public void Main() {}
}
