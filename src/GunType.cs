/// <summary>
/// Serializable gun kinds where None is 0, the default for unset fields.
/// </summary>
[System.Serializable]
public enum GunType
{
	None,
	Pistol,
	MiniGun,
	DoubleMiniGun
}
