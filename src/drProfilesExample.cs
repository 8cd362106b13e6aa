/*
 * Draws a Users window with two columns: the local player's profile, and a profile looked up by
 * user id, both obtained from drClient.profiles. The local profile comes from GetLocalUser in a
 * single call when its button is pressed, and is kept in localUser. The lookup column starts
 * GetProfile, which waits on FetchUserProfile and then reads the result with GetUserProfileByID
 * into requestedUser. While userFetchStatus reads "Busy", the column shows a placeholder button
 * instead of the form and result.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class drProfilesExample : MonoBehaviour
{
    private int requestId;
    public drUser localUser;
    private drUser requestedUser;
    private Vector2 consoleScrollPosition;

    public drProfilesExample()
    {
        // -1 means no id has been entered yet, and the field shows "-1" until it is edited.
        requestId = -1;
    }

    public void OnGUI()
    {
        if (drClient.guiSkin)
        {
            GUI.skin = drClient.guiSkin;
        }
        // Window id 0 is placed 10% from the left and 15% from the top, and is sized to 80% of the
        // screen each way.
        GUI.Window(0, new Rect(Screen.width * 0.1f, Screen.height * 0.15f, Screen.width * 0.8f, Screen.height * 0.8f), new GUI.WindowFunction(UserExampleWindow), "Users");
    }

    public void UserExampleWindow(int id)
    {
        // The scroll offset is kept in a field so it survives between GUI passes.
        consoleScrollPosition = GUILayout.BeginScrollView(consoleScrollPosition);
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.Label("LOCAL PLAYER PROFILE");
        if (GUILayout.Button("Get Local User Profile"))
        {
            GetLocalProfile();
        }

        // Nothing below is drawn until Get Local User Profile has been pressed and returned a
        // non-null user.
        if (localUser != null)
        {
            GUILayout.Label("Id: " + localUser.GetId());
            GUILayout.Label("Username: " + localUser.GetName());
            GUILayout.Label("Email: " + localUser.GetEmail());
            GUILayout.Label("Reg Date: " + localUser.GetRegDate());
            GUILayout.Label("Gamer Score: " + localUser.GetGamerScore().ToString());
            if (localUser.HasPlatformInfo())
            {
                GUILayout.Label("Uid: " + localUser.GetPlatformId());
                GUILayout.Label("Name: " + localUser.GetPlatformName());
                UnityRuntimeServices.Invoke(typeof(UnityEngine.GUILayout), "Label", new object[] { "Image URI: " + localUser.GetPlatformPictureUrl() }, typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(typeof(UnityEngine.GUILayout), "Label", new object[] { "Locale: " + localUser.GetPlatformLocation() }, typeof(MonoBehaviour));
            }
        }

        GUILayout.EndVertical();
        GUILayout.BeginVertical();
        GUILayout.Label("REQUEST PLAYER PROFILE");
        // Compares the late-bound status with the string "Busy"; the placeholder button has no
        // action when pressed.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(drClient.profiles, "userFetchStatus"), "Busy"))
            GUILayout.Button("Fetching User ID " + requestId + "...");
        else
        {
            if (requestedUser != null)
            {
                GUILayout.Label("Username: " + requestedUser.GetName());
                GUILayout.Label("Email: " + requestedUser.GetEmail());
                GUILayout.Label("Reg Date: " + requestedUser.GetRegDate());
                if (requestedUser.HasPlatformInfo())
                {
                    GUILayout.Label("Uid: " + requestedUser.GetPlatformId());
                    GUILayout.Label("Name: " + requestedUser.GetPlatformName());
                    UnityRuntimeServices.Invoke(typeof(UnityEngine.GUILayout), "Label", new object[] { "Image: " + requestedUser.GetPlatformPictureUrl() }, typeof(MonoBehaviour));
                    UnityRuntimeServices.Invoke(typeof(UnityEngine.GUILayout), "Label", new object[] { "Locale: " + requestedUser.GetPlatformLocation() }, typeof(MonoBehaviour));
                    UnityRuntimeServices.Invoke(typeof(UnityEngine.GUILayout), "Label", new object[] { "Profile URL: " + requestedUser.GetPlatformProfileUrl() }, typeof(MonoBehaviour));
                }
            }

            GUILayout.BeginHorizontal();
            GUILayout.Label("User ID:");
            // Non-numeric or empty text reads as 0.
            int.TryParse(GUILayout.TextField(requestId.ToString()), out requestId);
            GUILayout.EndHorizontal();
            if (GUILayout.Button("Get Profile"))
            {
                StartCoroutine(GetProfile(requestId));
            }
        }

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.EndScrollView();
    }

    public void GetLocalProfile()
    {
        // Replaces localUser on each press; a null result hides the local profile labels again.
        localUser = ((drUser)UnityRuntimeServices.Invoke(drClient.profiles, "GetLocalUser", new object[0], typeof(MonoBehaviour)));
    }

    public IEnumerator GetProfile(int userId)
    {
        yield return UnityRuntimeServices.Invoke(drClient.profiles, "FetchUserProfile", new object[] { userId }, typeof(MonoBehaviour));
        // Reads the result by the requestId field rather than the userId parameter, so the two
        // must still match when the fetch completes.
        requestedUser = ((drUser)UnityRuntimeServices.Invoke(drClient.profiles, "GetUserProfileByID", new object[] { requestId }, typeof(MonoBehaviour)));
        yield return null;
    }

    public void Main()
    {
    }
}
