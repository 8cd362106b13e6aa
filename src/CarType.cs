/// <summary>
/// Serializable set of three vehicle kinds: Car, Segway and Motorcycle.
/// </summary>
[System.Serializable]
public enum CarType
{
	Car,
	Segway,
	Motorcycle,
}
