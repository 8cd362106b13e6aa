/*
 * Draws a Leaderboard window where the user edits a leaderboard id, a user id and three text
 * values, then posts a score or fetches scores through drClient.leaderboard. Each button starts a
 * coroutine that first waits on FetchColumns and only then issues PostScore or FetchScores.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class drLeaderboardExample : MonoBehaviour
{
    private UnityScript.Lang.Array vals;
    private int leaderboardId;
    private int userId;

    public drLeaderboardExample()
    {
        // Three empty strings back the three val fields, which LeaderboardWindow indexes 0 to 2.
        vals = new UnityScript.Lang.Array(new object[] { String.Empty, String.Empty, String.Empty });
        leaderboardId = 0;
        userId = 0;
    }

    public void OnGUI()
    {
        if (drClient.guiSkin)
        {
            GUI.skin = drClient.guiSkin;
        }
        GUI.Window(0, new Rect(Screen.width * 0.1f, Screen.height * 0.15f, Screen.width * 0.8f, Screen.height * 0.8f), new GUI.WindowFunction(LeaderboardWindow), "Leaderboard");
    }

    public void LeaderboardWindow(int id)
    {
        // Embed is called on every GUI pass with the current id, before the input rows are laid
        // out.
        UnityRuntimeServices.Invoke(drClient.leaderboard, "Embed", new object[] { leaderboardId }, typeof(MonoBehaviour));
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Leaderboard Id:");
        // Text that is not a number, as an emptied field, reads as 0.
        int.TryParse(GUILayout.TextField(leaderboardId.ToString()), out leaderboardId);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("User Id:");
        int.TryParse(GUILayout.TextField(userId.ToString()), out userId);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        for (int i = 0; i < 3; i++)
        {
            GUILayout.Label("val " + (i + 1) + ":");
            // Each edit is written straight back, so vals holds the latest strings when Post Score
            // passes vals on.
            vals[i] = GUILayout.TextField((string)RuntimeServices.Coerce(vals[i], typeof(string)));
        }

        GUILayout.EndHorizontal();
        if (GUILayout.Button("Post Score"))
        {
            // The score is Time.time rounded to the nearest integer, so 12.6 seconds posts 13;
            // pageUp and pageDown are both 5.
            StartCoroutine(PostScore(leaderboardId, userId, Mathf.RoundToInt(Time.time), vals, 5, 5));
        }

        if (GUILayout.Button("Fetch Leaderboard"))
        {
            StartCoroutine(GetScores(leaderboardId, 10));
        }
    }

    public IEnumerator PostScore(int id, int userId, int score, UnityScript.Lang.Array values, int pageUp, int pageDown)
    {
        // FetchColumns receives the field leaderboardId, which equals id when the coroutine was
        // started from the button.
        yield return UnityRuntimeServices.Invoke(drClient.leaderboard, "FetchColumns", new object[] { leaderboardId }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(drClient.leaderboard, "PostScore", new object[] { id, userId, score, values, pageUp, pageDown }, typeof(MonoBehaviour));
        yield return null;
    }

    public IEnumerator GetScores(int id, int pageSize)
    {
        yield return UnityRuntimeServices.Invoke(drClient.leaderboard, "FetchColumns", new object[] { id }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(drClient.leaderboard, "FetchScores", new object[] { id, pageSize }, typeof(MonoBehaviour));
        yield return null;
    }

    public void Main()
    {
    }
}
