/*
 * Talks to the drAPI achievement endpoints through Unity WWW coroutines and keeps a local cache of
 * the achievement tables they return. Each request is signed with drUtil.Sha1 over the drClient
 * key, version id and any id argument, then posted as a form; the reply is parsed with drJSON.
 * Successful replies go into cacheQueue and CacheAchievements merges them into cachedAchievements,
 * which Award and FetchAchievement check first. Results stay in fields for the Get methods once a
 * coroutine ends, and Start must run before any request.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class drAchievements : MonoBehaviour
{
    /// <summary>
    /// Deduplicated by "id" in CacheAchievements; nothing here ever removes an entry.
    /// </summary>
    private UnityScript.Lang.Array cachedAchievements = new UnityScript.Lang.Array();
    private Hashtable latestAchievement;
    private Hashtable achievement;
    private ArrayList myAchievements;
    private ArrayList achievements;
    /// <summary>
    /// Staging list for freshly fetched tables; CacheAchievements empties it after every merge.
    /// </summary>
    private ArrayList cacheQueue = new ArrayList();
    private drClient drClient;

    public void Start()
    {
        // Looked up by type name on the same GameObject; every request method dereferences it.
        drClient = GetComponent("drClient") as drClient;
    }

    public IEnumerator Award(int achievementId)
    {
        // ArrayList.Contains uses Equals, which for Hashtable is reference identity, so the
        // shortcut below applies only when the cached table is the very object FetchMyAchievements
        // stored.
        Hashtable cached = CheckCache(achievementId);
        // The cache also holds lookups and other users' achievements: only one the player is known
        // to hold needs no award.
        if (cached != null && myAchievements != null && myAchievements.Contains(cached))
        {
            latestAchievement = cached; //quick return
            yield break;
        }
        //or request data from the DB
        string sig = drClient.secretKey + drClient.versionId + achievementId;
        string hash = drUtil.Sha1(sig);
        WWWForm form = new WWWForm();
        form.AddField("_versionId", drClient.versionId);
        form.AddField("_sig", hash);
        form.AddField("achievementId", achievementId);
        WWW url = new WWW(drClient.apiUrl + "achievements/award", form);
        yield return url;
        if (url.error != null)
        {
            drClient.console.Log("Error: drAchievements.Award() url.error = " + url.error);
        }
        else
        {
            Hashtable parsedJSON = drJSON.JsonDecode(url.data) as Hashtable;
            // A truthy dRError marks an API failure; a reply with neither dRError nor a name is
            // ignored, and in both cases latestAchievement keeps its earlier value.
            if (RuntimeServices.ToBool(parsedJSON["dRError"]))
            {
                drClient.console.Log("Error: drAchievements.Award() drAPI Exception = " + ((Hashtable)parsedJSON["dRError"])["message"]);
            }
            else if (RuntimeServices.ToBool(parsedJSON["name"]))
            {
                latestAchievement = parsedJSON;
                drClient.console.Log("Awarded achievement: " + url.data);
                // If this id is already cached, the merge keeps the older table and drops this
                // one.
                cacheQueue.Add(latestAchievement);
                CacheAchievements(cacheQueue);
            }
        }
    }

    public IEnumerator FetchMyAchievements()
    {
        string sig = drClient.secretKey + drClient.versionId;
        string hash = drUtil.Sha1(sig);
        WWWForm form = new WWWForm();
        form.AddField("_versionId", drClient.versionId);
        form.AddField("_sig", hash);
        WWW url = new WWW(drClient.apiUrl + "achievements/get-my-achievements", form);
        yield return url;
        if (url.error != null)
        {
            drClient.console.Log("Error: drAchievements.FetchMyAchievements() url.error = " + url.error);
        }
        else
        {
            object parsedJSON = drJSON.JsonDecode(url.data);
            // This endpoint returns a list on success, so an object reply is read as an error
            // carrying dRError.
            if (parsedJSON is Hashtable)
            {
                drClient.console.Log("Error: drAchievements.FetchMyAchievements() drAPI Exception = " + ((Hashtable)((Hashtable)parsedJSON)["dRError"])["message"]);
            }
            else if (parsedJSON is ArrayList)
            {
                drClient.console.Log("Fetched my achievements: " + url.data);
                // Replaces the whole list; each entry is also queued for the cache.
                myAchievements = (ArrayList)parsedJSON;
                foreach (Hashtable p in myAchievements)
                {
                    cacheQueue.Add(p);
                }
                CacheAchievements(cacheQueue);
            }
        }
    }

    public IEnumerator FetchAchievements(int userId)
    {
        string sig = drClient.secretKey + drClient.versionId + userId;
        string hash = drUtil.Sha1(sig);
        WWWForm form = new WWWForm();
        form.AddField("_versionId", drClient.versionId);
        form.AddField("_sig", hash);
        form.AddField("userId", userId);
        WWW url = new WWW(drClient.apiUrl + "achievements/get-achievements", form);
        yield return url;
        if (url.error != null)
        {
            drClient.console.Log("Error: drAchievements.FetchAchievements() url.error = " + url.error);
        }
        else
        {
            object parsedJSON = drJSON.JsonDecode(url.data);
            if (parsedJSON is Hashtable)
            {
                drClient.console.Log("Error: drAchievements.FetchAchievements() drAPI Exception = " + ((Hashtable)((Hashtable)parsedJSON)["dRError"])["message"]);
            }
            else if (parsedJSON is ArrayList)
            {
                drClient.console.Log("Fetched achievements: " + url.data);
                achievements = (ArrayList)parsedJSON;
                foreach (Hashtable p in achievements)
                {
                    cacheQueue.Add(p);
                }
                CacheAchievements(cacheQueue);
            }
        }
    }

    public IEnumerator FetchAchievement(int achievementId)
    {
        Hashtable cached = CheckCache(achievementId);
        if (cached != null)
        {
            achievement = cached; //quick return
            yield break;
        }
        //or request data from the DB; a failed request leaves no achievement
        achievement = null;
        string sig = drClient.secretKey + drClient.versionId + achievementId;
        string hash = drUtil.Sha1(sig);
        WWWForm form = new WWWForm();
        form.AddField("_versionId", drClient.versionId);
        form.AddField("_sig", hash);
        form.AddField("achievementId", achievementId);
        WWW url = new WWW(drClient.apiUrl + "achievements/get-achievement", form);
        yield return url;
        if (url.error != null)
        {
            drClient.console.Log("Error: drAchievements.FetchAchievement() url.error = " + url.error);
        }
        else
        {
            Hashtable parsedJSON = drJSON.JsonDecode(url.data) as Hashtable;
            if (RuntimeServices.ToBool(parsedJSON["dRError"]))
            {
                drClient.console.Log("Error: drAchievements.FetchAchievement() drAPI Exception = " + ((Hashtable)parsedJSON["dRError"])["message"]);
            }
            else if (RuntimeServices.ToBool(parsedJSON["name"]))
            {
                drClient.console.Log("Fetched achievement: " + url.data);
                achievement = parsedJSON;
                cacheQueue.Add(achievement);
                CacheAchievements(cacheQueue);
            }
        }
    }

    /// <summary>
    /// Adds each table unless one with an equal "id" is already cached, so the first table seen per
    /// id wins. Duplicates within one batch collapse too: ids 3, 5, 3 on an empty cache add 3 and
    /// 5, and the second 3 finds the first. cacheQueue is cleared whatever list was passed.
    /// </summary>
    public void CacheAchievements(ArrayList achievements)
    {
        foreach (Hashtable i in achievements)
        {
            bool exists = false;
            foreach (Hashtable o in cachedAchievements)
            {
                if (RuntimeServices.EqualityOperator(o["id"], i["id"]))
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                cachedAchievements.Add(i);
            }
        }
        cacheQueue.Clear();
    }

    /// <summary>
    /// Linear scan for the first cached table whose "id" equals achievementId, or null when none
    /// does; it makes no request.
    /// </summary>
    public Hashtable CheckCache(int achievementId)
    {
        foreach (Hashtable o in cachedAchievements)
        {
            if (RuntimeServices.EqualityOperator(o["id"], achievementId))
            {
                return o;
            }
        }
        return null;
    }

    /// <summary>
    /// The getters return the stored objects themselves, not copies; each is null until its fetch
    /// succeeds, and GetAchievement is also null while a FetchAchievement request is pending.
    /// </summary>
    public ArrayList GetAchievements()
    {
        return achievements;
    }

    public Hashtable GetLatestAchievement()
    {
        return latestAchievement;
    }

    public Hashtable GetAchievement()
    {
        return achievement;
    }

    public ArrayList GetMyAchievements()
    {
        return myAchievements;
    }

    public void Main()
    {
    }
}
