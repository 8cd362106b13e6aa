/// <summary>
/// Serializable crash directions, numbered 0 to 3 from Front to Left.
/// </summary>
[System.Serializable]
public enum CrashType
{
	Front, 
	Back,
	Right,
	Left
}
