/*
 * Draws a Social Publishing window with a free-text achievement id and a button that starts
 * PublishAchievement. The coroutine parses the id, waits on FetchAchievement, reads the result
 * with GetAchievement, and publishes a post built from the achievement's name, description and
 * icon, together with the local user's name.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class drSocialPublishingExample : MonoBehaviour
{
    private string achievementId;

    public drSocialPublishingExample()
    {
        achievementId = String.Empty;
    }

    public void OnGUI()
    {
        if (drClient.guiSkin)
        {
            GUI.skin = drClient.guiSkin;
        }
        GUI.Window(0, new Rect(Screen.width * 0.1f, Screen.height * 0.15f, Screen.width * 0.8f, Screen.height * 0.8f), new GUI.WindowFunction(SocialPublishing), "Social Publishing");
    }

    public void SocialPublishing(int id)
    {
        GUILayout.Label("Achievement ID: ");
        // Free text; PublishAchievement converts it to an integer, and logs an error for
        // non-numeric input.
        achievementId = GUILayout.TextField(achievementId);
        if (GUILayout.Button("Publish Achievement"))
        {
            StartCoroutine(PublishAchievement(achievementId));
        }
    }

    public IEnumerator PublishAchievement(object achievementId)
    {
        int id;
        // Convert.ToString runs before int.TryParse, so input such as "abc" or an empty field
        // stops here, before any request is made.
        if (!int.TryParse(Convert.ToString(achievementId), out id))
        {
            drClient.console.Log("Error: Could not publish, invalid achievement id of " + achievementId);
            yield break;
        }
        yield return UnityRuntimeServices.Invoke(drClient.achievements, "FetchAchievement", new object[] { id }, typeof(MonoBehaviour));
        Hashtable achievement = ((Hashtable)UnityRuntimeServices.Invoke(drClient.achievements, "GetAchievement", new object[0], typeof(MonoBehaviour)));
        // A failed fetch, already logged, leaves nothing to publish.
        if (achievement == null) yield break;
        // For a user named Player1 and an achievement named Winner, this gives "Player1 got the
        // Winner achievement!".
        string achievementString = RuntimeServices.Invoke(RuntimeServices.Invoke(drClient.profiles, "GetLocalUser", new object[0]), "GetName", new object[0]) + " got the " + achievement["name"] + " achievement!";
        UnityScript.Lang.Array urls = new UnityScript.Lang.Array();
        urls.Add(achievement["icon"]);
        // The icon is the only entry in the url list, the third argument is an empty string and
        // the fifth is an empty array.
        UnityRuntimeServices.Invoke(drClient.socialPublishing, "Publish", new object[] { achievement["name"], achievement["description"], String.Empty, urls, new UnityScript.Lang.Array(), achievementString }, typeof(MonoBehaviour));
        yield return null;
    }

    public void Main()
    {
    }
}
