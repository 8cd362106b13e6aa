/// <summary>
/// Pool slots of the PrefabManager (its prefabs and amounts arrays), by number.
/// </summary>
[System.Serializable]
public enum PrefabType
{
	Garbage,
	Segway,
	Motorcycle,
	Car,
	Bullet,
	Shield,
	MineExplosion,
	MiniGun = 8,
	Pistol = 10,
	DoubleMiniGun
}
