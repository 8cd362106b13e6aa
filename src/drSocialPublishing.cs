/*
 * Forwards a social publishing request to the hosting web page by calling its jsAPI_SocialPublish
 * JavaScript function with all the arguments.
 */
using System;
using UnityEngine;

[Serializable]
		public class drSocialPublishing : MonoBehaviour
{
	public drSocialPublishing()
	{
	}

	public void Publish(string title, string description, string titleLink, UnityScript.Lang.Array icons, UnityScript.Lang.Array iconLinks, string userMessage)
	{
		Application.ExternalCall("jsAPI_SocialPublish", title, description, titleLink, icons, iconLinks, userMessage);
	}
}
