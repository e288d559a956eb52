/// <summary>
/// Integer piece ids in bands: colours 0–3, keys 50–53 (colour plus 50), bonuses 100–103 matching
/// BonusObject.ObjectType, other pieces 200–210.
/// </summary>
public class BurgerIDColor
{
	public const int RED = 0, GREEN = 1, BLUE = 2, YELLOW = 3;
	public const int RANDOM = 49;
	public const int KEY_RED = 50, KEY_GREEN = 51, KEY_BLUE = 52, KEY_YELLOW = 53;
	public const int PIZZA = 100, SPRITE = 101, HOT_BURGER = 102, KETCHUP = 103;
	public const int CANNON = 200, TRIAN_TRAMPO = 201, RECT_TRAMPO = 202;
	public const int BLOCKER__RED = 203, BLOCKER__GREEN = 204, BLOCKER__BLUE = 205, BLOCKER__YELLOW = 206;
	public const int STEELBALL = 207, ROBOBALL = 208, MINE = 209, SPIKES = 210;
}
