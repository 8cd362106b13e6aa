/// <summary>
/// Serializable game states numbered 0 to 5, from Loading through TimesUp.
/// </summary>
[System.Serializable]
public enum GameState
{
	Loading,
	Start,
	Play,
	Pause,
	Over,
	TimesUp,
}
