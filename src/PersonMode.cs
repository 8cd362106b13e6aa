/// <summary>
/// Serializable person states; Normal is 0, so default values start as Normal.
/// </summary>
[System.Serializable]
public enum PersonMode
{
	Normal,
	Hit,
	Dead, 
	Shilded,
	Start
}
