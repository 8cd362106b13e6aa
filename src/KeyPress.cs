/// <summary>
/// Serializable input keys; None is 0, so a default KeyPress is None.
/// </summary>
[System.Serializable]
public enum KeyPress
{
	None,
	Left,
	Right,
	Up,
	Down,
	FireLeft,
	FireRight
}
