/*
 * Draws a two-row toolbar that switches between the example components attached to the same
 * GameObject, showing at most one of them at a time. Start caches each example by type name, and
 * every button press goes through SetActive, which stores the choice in currentActive and disables
 * every other MonoBehaviour on the object. Pressing the button of the example already shown passes
 * null instead, so one button both opens and hides its panel. Until drClient.isReady is true, only
 * a status label is drawn.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class drExamplesButtons : MonoBehaviour
{
    /// <summary>
    /// The example component shown now, or null when none is shown; it is compared against the
    /// cached fields below.
    /// </summary>
    private object currentActive = null;
    private object drProfilesExample = null;
    private object drLeaderboardExample = null;
    private object drSocialPublishingExample = null;
    private object drDataStoreExample = null;
    private object drAchievementsExample = null;

    public drExamplesButtons()
    {
    }

    public void Start()
    {
        // A lookup by type name returns null when the GameObject lacks that component, and that
        // component's button then acts like Hide, because SetActive receives null either way.
        drProfilesExample = GetComponent("drProfilesExample");
        drLeaderboardExample = GetComponent("drLeaderboardExample");
        drSocialPublishingExample = GetComponent("drSocialPublishingExample");
        drDataStoreExample = GetComponent("drDataStoreExample");
        drAchievementsExample = GetComponent("drAchievementsExample");
    }

    public void OnGUI()
    {
        if (!drClient.isReady)
        {
            GUILayout.Label("drClient Initializing...");
        }
        else
        {
            if (drClient.guiSkin)
            {
                GUI.skin = drClient.guiSkin;
            }

            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Hide"))
            {
                SetActive(null);
            }

            if (GUILayout.Button("Console (Press `)"))
            {
                // Reads showErrorConsole late-bound, inverts it and writes it back, so each press
                // flips the flag.
                RuntimeServices.SetProperty(drClient.console, "showErrorConsole", !RuntimeServices.ToBool(RuntimeServices.GetProperty(drClient.console, "showErrorConsole")));
            }

            if (GUILayout.Button("Users"))
            {
                // Toggle: when this example is already current, the press hides it; otherwise it
                // replaces whatever was shown.
                if (RuntimeServices.EqualityOperator(currentActive, drProfilesExample))
                    SetActive(null);
                else
                    SetActive(drProfilesExample);
            }

            if (GUILayout.Button("Leaderboard"))
            {
                if (RuntimeServices.EqualityOperator(currentActive, drLeaderboardExample))
                    SetActive(null);
                else
                    SetActive(drLeaderboardExample);
            }

            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Social Publishing"))
            {
                if (RuntimeServices.EqualityOperator(currentActive, drSocialPublishingExample))
                    SetActive(null);
                else
                    SetActive(drSocialPublishingExample);
            }

            if (GUILayout.Button("Data Store"))
            {
                if (RuntimeServices.EqualityOperator(currentActive, drDataStoreExample))
                    SetActive(null);
                else
                    SetActive(drDataStoreExample);
            }

            if (GUILayout.Button("Achievements"))
            {
                if (RuntimeServices.EqualityOperator(currentActive, drAchievementsExample))
                    SetActive(null);
                else
                    SetActive(drAchievementsExample);
            }

            GUILayout.EndHorizontal();
        }
    }

    public void SetActive(object sample)
    {
        currentActive = sample;
        // Every MonoBehaviour on the GameObject is visited, this toolbar included, so anything not
        // selected is disabled, not only the examples.
        object components = GetComponents(typeof(MonoBehaviour));
        if (!RuntimeServices.EqualityOperator(components, null))
        {
            object component = null;
            System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(components);
            while (enumerator.MoveNext())
            {
                component = enumerator.Current;
                if (!RuntimeServices.EqualityOperator(component, currentActive))
                {
                    RuntimeServices.SetProperty(component, "enabled", false);
                    UnityRuntimeServices.Update(enumerator, component);
                }
            }
        }

        // With a null sample nothing is enabled here, so Hide leaves every example off.
        if (RuntimeServices.ToBool(sample))
            RuntimeServices.SetProperty(currentActive, "enabled", true);

        // The loop above disabled this component too; re-enabling it keeps its OnGUI running so
        // the toolbar stays visible.
        enabled = true;
    }

    public void Main()
    {
    }
}
