/// <summary>
/// Serializable pickup kinds numbered 0 to 2: Food, Mine and Gun.
/// </summary>
[System.Serializable]
public enum FoodType
{
	Food,
	Mine, 
	Gun
}
