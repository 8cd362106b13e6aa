/// <summary>
/// Serializable list of five social platforms, numbered 0 to 4 in order.
/// </summary>
[System.Serializable]
public enum SocialPlatform
{
	Facebook,
	Twitter,
	Kongregate,
	Miniclip,
	MySpace
}
