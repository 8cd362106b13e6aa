/// <summary>
/// Serializable game types numbered 0 to 2: Classic, Blitz and TimeBend.
/// </summary>
[System.Serializable]
public enum GameType
{
	Classic,
	Blitz,
	TimeBend
}
