/// <summary>
/// Serializable list of achievement identifiers; the trailing last member equals 15, the count
/// before it.
/// </summary>
[System.Serializable]
public enum Achievement
{
	FRESH_PUNK,
	PUNKED_UP,
	BRONZE,
	SILVER,
	GOLD,
	HYPER_SPEED,
	LIGHTING_FAST,
	RIDICULOUS_SPEED,
	GOD_SPEED,
	ENVIRO_BLITZ,
	ECO_MASSACRE,
	POLLUTERS_KILLING_FRENZY,
	TENACIOUS_PUNK,
	HARDCORE_DEVOTION,
	FANATIC_OBSESSION,
	last,
}
