/*
 * Holds a user's profile, filled by ParseUserData from a Hashtable of keyed values and read back
 * through getters. The platform getters read the nested platformProfile table, which starts empty
 * and is replaced only when the input carries a platform_profile key.
 */
using System;
using System.Collections;
[System.Serializable]
public class drUser
{
	private int id;
	private string username;
	private int gamerScore;
	private string email;
	private string regDate;
	private bool hasPlatformInfo;
	private Hashtable platformProfile;
	
	public drUser()
	{
		hasPlatformInfo = false;
		platformProfile = new Hashtable();
	}
	
	public void ParseUserData(Hashtable userData)
	{

		// A null table leaves every field at its prior value.
		if (userData == null)
			return;
			
		// Convert.ToInt32 turns a missing key, which the Hashtable returns as null, into 0 instead
		// of throwing.
		this.id = Convert.ToInt32(userData["id"]);
		this.gamerScore = Convert.ToInt32(userData["gamerScore"]);
		this.username = (string)userData["username"];
		this.email = (string)userData["email"];
		this.regDate = (string)userData["regDate"];
		
		if(userData.ContainsKey("platform_profile")){
			// Only the first entry of the platform_profile list is kept, cast to a Hashtable.
			this.platformProfile = (Hashtable)((IList)userData["platform_profile"])[0];
			this.hasPlatformInfo = true;
		}
	}
	
	public int GetId()
	{
		return id;
	}

	public string GetName()
	{
		return username;
	}
	
	public string GetEmail()
	{
		return email; 
	}
	public string GetRegDate()
	{
		return regDate; 
	}

	public int GetGamerScore()
	{
		return gamerScore; 
	}
	
	public bool HasPlatformInfo()
	{
		return hasPlatformInfo;
	}
	
	public string GetPlatformName()
	{
		return (string)platformProfile["name"];
	}
	
	
	public string GetPlatformId()
	{
		return (string)platformProfile["uid"];
	}
	
	public object GetPlatformPictureUrl()
	{
		return platformProfile["pic_square"];
	}
	
	public object GetPlatformLocation()
	{
		return platformProfile["locale"];
	}
	
	public object GetPlatformProfileUrl()
	{
		return platformProfile["profile_url"];
	}
}
