/// <summary>
/// Serializable status values; None is 0, the default, then Updating, Posting and Done.
/// </summary>
[System.Serializable]
public enum eLbStatus
{
	None, 
	Updating,
	Posting,
	Done,
}
