/// <summary>
/// Serializable specific car models, numbered 0 to 2 in listed order.
/// </summary>
[System.Serializable]
public enum SpecificCarTypes
{
	Lamborghini,
	Taxi,
	Audi
}
