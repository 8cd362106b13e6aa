/// <summary>
/// Serializable sub-modes numbered 0 to 3, with Start as the default.
/// </summary>
[System.Serializable]
public enum StartSubMode
{
	Start,
	Mode,
	HowTo,
	Locked
}
