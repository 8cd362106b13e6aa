/// <summary>
/// Serializable level action kinds; None is 0, the default, then twelve actions follow.
/// </summary>
[System.Serializable]
public enum LevelAction
{
	None,
	SpeedModifier,
	SetSpeed,
	AddCars,
	AddBikers,
	AddSegways,
	NumberOfCars,
	NumberOfSegways,
	NumberOfBikers,
	NumberOfGarbage,
	DistributeShield,
	DistributeShieldEvery,
	DistributeGun
}
