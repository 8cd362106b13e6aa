/// <summary>
/// Serializable playback choice: Once is 0, the default, and Loop is 1.
/// </summary>
[System.Serializable]
public enum PlaybackType
{
	Once,
	Loop,
}
