/// <summary>
/// Seven bonus kinds numbered 1 to 7, so the default value 0 matches none of them.
/// </summary>
public enum BonusType
{
	PIZZA = 1,
	HOT_BURGER = 2,
	KETCHUP = 3,
	COLA = 4,
	COLOR = 5,
	SUPER_CROSSHAIR = 6,
	PLUS_TEN = 7
}
