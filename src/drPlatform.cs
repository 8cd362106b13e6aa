/// <summary>
/// Serializable platform kinds; WebSupported is 0, so it is the default value.
/// </summary>
[System.Serializable]
public enum drPlatform 
{
	WebSupported,
	WebUnknown,
	Editor,
	Standalone,
	UNKNOWN,
}
