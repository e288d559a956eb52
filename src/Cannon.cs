/*
 * Aims and fires a launcher that holds two throwables: the current one, which gets fired, and a
 * smaller second one that waits. Both are refilled from GameRules.throwableQueue. While move is
 * set and shootBlocked is clear, Update turns the mouse position into an angle clamped to plus or
 * minus minAngle, eases the rotation toward it and publishes the barrel's up axis in the static
 * direction. Shoot only starts an external animator; the throw itself happens in
 * OnShootBegunDelegate at frame 7. Init must therefore have registered that callback, and Awake
 * must have set instance and support.
 */
using UnityEngine;

using BurgerGameObjects;

public class Cannon : MonoBehaviour
{
	#region FIELDS
	public const float
		AMMO_SPEED = 1500;

	public float minAngle = 60;

	/// <summary>
	/// Shared static: Update overwrites it on every aiming frame, and frame 7 throws along it.
	/// </summary>
	public static Vector3 direction;

	private static Vector3 
		CURRENT_THROWABLE_POSITION = new Vector3(0, 5, -8),
		SECOND_THROWABLE_POSITION = new Vector3(278, 228, -40);

	public LayerMask reflectableLayer;
	public float speed,
	angle;
	public Throwable currentThrowable,
		secondThrowable;
	public Crosshair crosshair;
	public GameObject plusTenText;
	public tk2dSpriteAnimator colorSpriteAnimator;
	
	public static GameObject support;
	
	public GameObject underSupports,
		lever,
		lowerMask;
	
	/// <summary>
	/// Colors picked for RANDOM queue slots, in a queue sized 2; a picked color that ContainsAll
	/// reports is swapped for a different one.
	/// </summary>
	private FixedSizeQueue<int> idsBuffer = new FixedSizeQueue<int>(2);
	/// <summary>
	/// Set by RotateVertical; Update keeps turning the cannon back to 0 degrees, with shooting
	/// blocked, until it clears this.
	/// </summary>
	private bool toZero;
	private bool _isShooting;
	
	public static bool move = false;
	public static bool shootBlocked;
	
	public tk2dSpriteAnimator shootAnimation;
	public static Cannon instance;

	/// <summary>
	/// Only a change from false to true decrements BrameroLifeController.CurCountLife1, so setting
	/// true again while already shooting costs nothing.
	/// </summary>
	public bool IsShooting1 {
		get {
			return _isShooting;
		}
		set {
			if (!_isShooting && value) {
				BrameroLifeController.CurCountLife1--;
			}
			
			_isShooting = value;
		}
	}
	#endregion


	#region METHODS
	public void InitThrowable()
	{
		SetCurrentThrowable(GetNextThrowable());
		SetSecondThrowable(GetNextThrowable());
	}
	
	public void Start()
	{
		// Ground level is placed 50 units below the cannon.
		BurgerGameObjects.BurgersGameObject.GROUND = transform.position.y - 50;
		print(BurgerGameObjects.BurgersGameObject.GROUND);
	}
	
	public void Init()
	{
		IsShooting1 = false;
		plusTenText.gameObject.transform.localScale = Vector3.zero;
		colorSpriteAnimator.gameObject.transform.localScale = Vector3.zero;
		
		// Plain assignment replaces any earlier handler, so this cannon alone receives the krepa
		// animator's frame events.
		GameRules.instance.krepaAnimator.AnimationEventTriggered = OnShootBegunDelegate;
	}
	
	public void Awake()
	{
		support = GameObject.Find("Support_0000");
		shootAnimation = transform.FindChild("ShootAnimation").GetComponent<tk2dSpriteAnimator>();
		instance = this;
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.U))
		{
			Switch();
		}
		
		if (move && !shootBlocked && currentThrowable != null)
		{
			
			CalculationTheCoordinats();
			
			// speed is a per-frame interpolation fraction; Slerp clamps it to 0..1, so 0.2 covers
			// a fifth of the remaining arc each frame and 1 or more snaps at once.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, angle), speed);
			// Replaces the direction CalculationTheCoordinats set with the barrel's actual up
			// axis, so the shot and the crosshair follow the visible, still-easing rotation.
			direction = transform.TransformDirection(Vector3.up);
			if (crosshair == null) {
				print("crosshair is null");
			}
			
			crosshair.ThrowCrosshair(currentThrowable.gameObject.transform.position, new Vector3(direction.x, direction.y));
		}
		else
		{
			// Any frame without aiming wipes the crosshair.
			crosshair.Clear();
		}
		if (toZero)
		{
			// Once z rounds to 0 the return is finished: angle is reset so the next aim starts
			// from vertical, and shooting is unblocked.
			if (Mathf.Round(transform.rotation.eulerAngles.z) == 0)
			{
				angle = 0;
				toZero = false;
				UnLock();
			}
			else
			{
				// Locked on every frame of the return; the slerp factor is a fiftieth of speed, so
				// returning is much slower than aiming.
				Lock();
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), speed / 50);
			}
		}
	}
	
	public void RotateVertical()
	{
		toZero = true;
	}
	
	public void SetCurrentThrowable(Throwable throwable)
	{
		if (throwable == null)
			return;
		
		// Replacing destroys the previous object.
		if (currentThrowable != null)
			Destroy(currentThrowable.gameObject);
		
		currentThrowable = throwable;
		// The collider stays off while the throwable waits in the cannon.
		currentThrowable.gameObject.collider.enabled = false;
		// Parenting to the cannon's parent makes CURRENT_THROWABLE_POSITION relative to it;
		// detaching afterward keeps the world position, and the scale of one is then a world
		// scale.
		currentThrowable.gameObject.transform.parent = transform.parent;
		currentThrowable.gameObject.transform.localPosition = CURRENT_THROWABLE_POSITION;
		currentThrowable.gameObject.transform.parent = null;
		currentThrowable.gameObject.transform.localScale = Vector3.one;
	}
	
	public void SetSecondThrowable(Throwable throwable)
	{
		if (throwable == null)
			return;
		
		if (secondThrowable != null)
			Destroy(secondThrowable.gameObject);
		
		secondThrowable = throwable;
		secondThrowable.gameObject.collider.enabled = false;
		// Scale and position apply relative to whatever parent the object has at this point;
		// detaching then keeps the resulting world values.
		secondThrowable.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		secondThrowable.gameObject.transform.localPosition = SECOND_THROWABLE_POSITION;
		secondThrowable.gameObject.transform.parent = null;
	}
	
	public void NextThrowable()
	{
		Training.instance.OnInvokerActivated(gameObject);
		RotateVertical();
		
		GameRules.UpdateUI();
		
		SetCurrentThrowable(secondThrowable);
		// Cleared before refilling, or SetSecondThrowable would destroy the object just promoted
		// to current. With an empty queue the second slot stays null.
		secondThrowable = null;
		SetSecondThrowable(GetNextThrowable());
	}
	
	private Throwable generateRandomThrowable()
	{
		ColorBurger.ObjectType colorType =  ColorBurger.GenerateBurgerColor();
		
		// Both branches enqueue the final color, so the buffer tracks the latest picks.
		if (idsBuffer.ContainsAll((int) colorType))
		{
			return generateRandomThrowableExcept((int) colorType);
		}
		
		idsBuffer.Enqueue((int)colorType);
		return ColorBurger.Create(SECOND_THROWABLE_POSITION, transform.parent, colorType);
	}
	
	private Throwable generateRandomThrowableExcept(int value)
	{
		ColorBurger.ObjectType colorType =  ColorBurger.GenerateBurgerColorExcept(value);
		idsBuffer.Enqueue((int)colorType);
		return ColorBurger.Create(SECOND_THROWABLE_POSITION, transform.parent, colorType);
	}
	
	public Throwable GetNextThrowable()
	{
		Throwable throwable = null;
		int dequeuedNumber;
		
		try
		{
			// An empty queue makes Dequeue throw InvalidOperationException. It is turned here into
			// a null result, which both setters ignore.
			dequeuedNumber = GameRules.throwableQueue.Dequeue();
		}
		catch (System.InvalidOperationException)
		{
			return null;
		}
		
		// Colors are created at the origin and bonuses without a position; SetCurrentThrowable or
		// SetSecondThrowable places them. An id with no case returns null.
		switch(dequeuedNumber)
		{
			case BurgerIDColor.BLUE: throwable = ColorBurger.Create(Vector3.zero, transform.parent, ColorBurger.ObjectType.BLUE);
				break;
			case BurgerIDColor.GREEN: throwable = ColorBurger.Create(Vector3.zero, transform.parent, ColorBurger.ObjectType.GREEN);
				break;
			case BurgerIDColor.RED: throwable = ColorBurger.Create(Vector3.zero, transform.parent, ColorBurger.ObjectType.RED);
				break;
			case BurgerIDColor.YELLOW: throwable = ColorBurger.Create(Vector3.zero, transform.parent, ColorBurger.ObjectType.YELLOW);
				break;
			case BurgerIDColor.KETCHUP: throwable = BonusObject.Create<KetchupBonus>();
				break;
			case BurgerIDColor.PIZZA: throwable = BonusObject.Create<PizzaBonus>();
				break;
			case BurgerIDColor.HOT_BURGER: throwable = BonusObject.Create<HotBurgerBonus>();
				break;
			case BurgerIDColor.SPRITE: throwable = BonusObject.Create<SpriteBonus>();
				break;
			case BurgerIDColor.RANDOM: throwable = generateRandomThrowable();
				break;
		}
		return throwable;
	}
	
	public void Shoot()
	{
		if (currentThrowable == null)
			return;
		
		if (shootBlocked)
			return;
		
		// Locking stops aiming and further shots until the cannon is back at vertical; the lever
		// stays hidden until frame 11.
		Lock();
		lever.SetActive(false);
		
		// A clip held at frame 5 is resumed instead of restarted.
		if (GameRules.instance.krepaAnimator.Paused)
		{
			GameRules.instance.krepaAnimator.Paused = false;
		}
		else
		{
			GameRules.instance.krepaAnimator.Play("Pool");
		}
	}
	
	public void OnShootBegunDelegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame)
	{
		if (frame == 11)
			lever.SetActive(true);
		
		// While move is still set, the "Pool" clip holds at frame 5, and this frame does nothing
		// else.
		if (frame == 5 && animator.IsPlaying("Pool") && move)
		{
			animator.Pause();
			return;
		}
		
		// Frame 7 is the actual release. Counters and UI update, the throwable leaves along
		// direction and the slot empties, so Shoot does nothing until NextThrowable refills it.
		if (frame == 7)
		{
			GameRules.burgersRemained--;
			
			if (GameRules.burgersRemained == 0) {
				GameRules.instance.DisableButtons();
			}
			
			if (GameRules.burgersRemained == 10) {
				SoundManager.SetSound(17, false);
			}
			
			GameRules.UpdateUI();
			// Drops z to 0 before the throw.
			direction = new Vector3(direction.x, direction.y);
			SoundManager.SetSound(11, false);
			currentThrowable.Throw(direction);
			currentThrowable = null;
			RelocateShootAnimation();
			
			// Stopping first makes the muzzle animation restart from its beginning on quick
			// repeated shots.
			if (shootAnimation.Playing)
			{
				shootAnimation.Stop();
			}
			
			IsShooting1 = true;
			shootAnimation.Play();
			support.animation.Play();
		}
	}
	
	private void OnMouseDown()
	{
		if (currentThrowable != null && secondThrowable != null)
			Swap();
	}
	
	public void Swap()
	{
		Training.instance.OnTrainingActionComplete(gameObject);
		// World positions and references are exchanged, then the scales follow the role: 1 for
		// current, 0.7 for second, matching the two setters.
		Vector3 gon = currentThrowable.gameObject.transform.position;
		currentThrowable.gameObject.transform.position = secondThrowable.gameObject.transform.position;
		secondThrowable.gameObject.transform.position = gon;

		Throwable gone = currentThrowable;
		
		currentThrowable = secondThrowable;
		secondThrowable = gone;

		currentThrowable.gameObject.transform.localScale = Vector3.one;
		secondThrowable.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
	}
	
	public void RelocateShootAnimation()
	{
		// Briefly a child of the cannon so it lands 420 units along the cannon's local y with its
		// rotation; detached afterward, it stays put while the cannon turns.
		shootAnimation.transform.parent = transform;
		shootAnimation.transform.localPosition = new Vector3(0, 420, 0);
		shootAnimation.transform.rotation = transform.rotation;
		shootAnimation.transform.parent = null;
	}
	
	public void CalculationTheCoordinats()
	{
		Vector3 proverka = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		proverka.z = 0;
		
		// Example with minAngle 60: a mouse at (-1, 0.2) from the cannon gives 90 + atan(-0.2) =
		// 78.7 degrees, above 60, so angle becomes 60.
		float angle1 = CalculateAngle(proverka - transform.position);
		
		if (angle1 <= minAngle && angle1 >= -minAngle)
		{
			direction = proverka - transform.position;
			direction.Normalize();
			angle = angle1;
		}
		else if (angle1 <= -minAngle)
		{
			// The clamped branches build direction with x of 0, but Update replaces direction from
			// the rotation right after, so only angle matters here.
			angle = -minAngle;
			direction = new Vector3(0, Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
		}
		else if (angle1 >= minAngle)
		{
			angle = minAngle;
			direction = new Vector3(0, Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
		}
	}
	
	public float CalculateAngle(Vector3 normal)
	{
		// Degrees from straight up, positive to the left to match Euler z: (-1, 1) gives 90 - 45 =
		// 45, and (1, 1) gives 45 - 90 = -45. With x of 0 the division yields an infinity, so
		// straight up gives 0 and straight down gives -180.
		if (normal.x < 0)
			return 90 + Mathf.Rad2Deg * Mathf.Atan((normal.y/normal.x));
		else
			return 180 * Mathf.Atan((normal.y/normal.x))/Mathf.PI - 90;
	}
	
	/// <summary>
	/// Static, so it blocks every cannon instance; in Update the U key flips it through Switch.
	/// </summary>
	public static void Lock()
	{
		shootBlocked = true;
	}
	
	public static void UnLock()
	{
		shootBlocked = false;
	}
	
	public static void Switch()
	{
		shootBlocked = !shootBlocked;
	}
	#endregion
}
