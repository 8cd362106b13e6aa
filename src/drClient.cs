/*
 * Bootstraps the client. Start copies inspector fields into statics so other components can reach
 * them through drClient, looks up the sibling components, works out the platform and API address,
 * then starts two coroutines. One fetches the local user's profile. The other resolves three
 * server hostnames through the API and, only if all three succeed, writes them into Unity's
 * networking settings. DeterminePlatform must run before DetermineApiUrl, because the form of the
 * address depends on the platform.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class drClient : MonoBehaviour {
	public int solvoBexVersionId = 0;
	public static int versionId;
    public string solvoBexVersionSecretKey = string.Empty;
    public static string secretKey;
	public GUISkin solvoBexGuiSkin = null;
	public static GUISkin guiSkin;
	public bool useDrServers = true;
	public string testUsername = string.Empty;
	public string testPassword = string.Empty;
	private string masterServerIP = string.Empty;
	private int masterServerPort = 12345;
	private string natFacilitatorIP = string.Empty;
	private int natFacilitatorPort = 50000;
	private string connectionTesterIP = string.Empty;
	private int connectionTesterPort = 10735;
	public static drPlatform platform = drPlatform.UNKNOWN;
    public static string appPlatform = "solvobex";
    public static string apiUrl = "platform.example/api/";
    public static bool isReady = false;
    public static drErrorConsole console;
    public static drProfiles profiles;
    public static drLeaderboards leaderboard;
    public static drSocialPublishing socialPublishing;
    public static drDataStore dataStore;
    public static drAchievements achievements;
    private bool gotIPs = false;

    public void Start() {
		versionId = solvoBexVersionId;
        secretKey = solvoBexVersionSecretKey;
		guiSkin = solvoBexGuiSkin;
		// All six components are looked up by name on this same GameObject, and console is used
		// right after these lookups.
		console = (drErrorConsole)GetComponent("drErrorConsole");
		profiles = (drProfiles)GetComponent("drProfiles");
		leaderboard = (drLeaderboards)GetComponent("drLeaderboards");
		socialPublishing = (drSocialPublishing)GetComponent("drSocialPublishing");
		dataStore = (drDataStore)GetComponent("drDataStore");
		achievements = (drAchievements)GetComponent("drAchievements");
		DeterminePlatform();
		console.Log("Using platform: " + platform);
        console.Log("Using app platform: " + appPlatform);
		// A second Start (statics outlive a scene reload) finds the address already made.
		if(!apiUrl.StartsWith("https://")) apiUrl = DetermineApiUrl();
		// This only logs problems; startup carries on either way.
		CheckRequiredInformation();
		StartCoroutine(GetLocalPlayerProfile());
		if(useDrServers) StartCoroutine(GetServerIPs());
	}

	public IEnumerator GetLocalPlayerProfile() {
		yield return profiles.FetchLocalUserProfile();
		yield return null;
	}

    public void Update() {
		// When useDrServers is false, gotIPs stays false, so isReady never becomes true.
		if(!gotIPs) return;
        // Both a loaded user and a known platform are needed, and nothing here ever sets isReady
        // back to false.
        if(profiles.drUsers.length==0 || platform==drPlatform.UNKNOWN) return;
        isReady = true;
    }

    public string DetermineApiUrl() {
        if(platform == drPlatform.Editor || platform == drPlatform.Standalone){
            return "https://" + testUsername + ":" + testPassword + "@" + apiUrl;
        }else{
            return "https://" + apiUrl;
        }
    }

	public void OnFailedToConnectToMasterServer ( NetworkConnectionError info  )  {
		console.Log( "Error: Failed to connect to master server at " + MasterServer.ipAddress + ":" + MasterServer.port + " (" + info + ")");
	}

	public void CheckRequiredInformation() {
		if(secretKey.Length == 0) console.Log("Error: Secret key is empty.");
		if(versionId == 0) console.Log("Error: The solvoBex version id has not been specified.");
	}

	public void DeterminePlatform() {
		platform = drPlatform.UNKNOWN;
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
			platform = drPlatform.Editor;
		}else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer){
			platform = drPlatform.Standalone;
		}else if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer){
			platform = drPlatform.WebUnknown;
		}
		// For a srcValue ending in "?platform=facebook&x=1", the text after "?platform=" is cut at
		// the first "&" to give "facebook", which becomes appPlatform and sets WebSupported. A
		// parameter after "&" is not matched, and an empty value keeps the default "solvobex".
		if(platform == drPlatform.WebUnknown){
			string url = Application.srcValue;
			string appPlatformIdentifier = "?platform=";
			int appPlatformStart = url.IndexOf(appPlatformIdentifier);
			if(appPlatformStart != -1){
				appPlatformStart += appPlatformIdentifier.Length;
				string platformMatch = url.Substring(appPlatformStart).Split('&')[0];
				if(platformMatch.Length > 0) appPlatform = platformMatch;
                if(appPlatform.Length > 0 && appPlatform == "facebook") platform = drPlatform.WebSupported;
			}
		}
	}

    /// <summary>
    /// The three lookups run one after another, and each response body is taken as the address. A
    /// failed lookup is logged without stopping the rest, and the error flag keeps partial results
    /// out of the networking settings.
    /// </summary>
    public IEnumerator GetServerIPs() {
        bool error = false;
		WWW www = new WWW(drClient.apiUrl + "ip/resolve/hostname/masterserver.platform.example");
		yield return www;
		if(www.error != null){
 			drClient.console.Log("Error: Could not resolve master server ip, " + www.error);
			error = true;
		}else{
			masterServerIP = www.data;
		}
		www = new WWW(drClient.apiUrl + "ip/resolve/hostname/facilitator.platform.example");
		yield return www;
		if(www.error != null){
 			drClient.console.Log("Error: Could not resolve nat facilitator ip, " + www.error);
			error = true;
		}else{
			natFacilitatorIP = www.data;
		}
		www = new WWW(drClient.apiUrl + "ip/resolve/hostname/connectiontester.platform.example");
		yield return www;
		if(www.error != null){
 			drClient.console.Log("Error: Could not resolve connection tester ip, " + www.error);
			error = true;
		}else{
			connectionTesterIP = www.data;
		}
		if(!error){
			gotIPs = true;
			MasterServer.ipAddress = masterServerIP;
			MasterServer.port = masterServerPort;
			Network.natFacilitatorIP = natFacilitatorIP;
			Network.natFacilitatorPort = natFacilitatorPort;
			Network.connectionTesterIP = connectionTesterIP;
			Network.connectionTesterPort = connectionTesterPort;
		}
        yield return null;
    }

    public void Main() {}
}
