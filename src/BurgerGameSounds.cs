/// <summary>
/// Indexes into SoundManager.arClips (0-10 are music).
/// </summary>
public enum BurgerGameSounds
{
	OnButtonActive = 12,
	LockOpen = 13,
	LockBreak = 14,
	KeyOpen = 51,
	KeyOptionalRelease = 52,
	COLOR = 54
}
