/// <summary>
/// An empty serializable class that declares no members.
/// </summary>
[System.Serializable]
public class Crash
{
}
