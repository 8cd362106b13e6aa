/// <summary>
/// Serializable car states; the trailing Last has value 4, counting the states before it.
/// </summary>
[System.Serializable]
public enum CarMode
{
	Start, 
	Driving,
	Crashing,
	Flying,
	Last
}
