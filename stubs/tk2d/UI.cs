// Stand-in for 2D Toolkit's camera, button and UI layout (tk2dCamera, tk2dButton, tk2dUICamera, tk2dUILayout, tk2dUIScrollableArea, ...), written for this project's host; not the kit's code.
using System.Collections.Generic;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1;

	/// <summary>
	/// This always reports the current screen size, while 2D Toolkit takes it from the camera's
	/// resolution settings.
	/// </summary>
	public Vector2 TargetResolution => new Vector2(Screen.width, Screen.height);
}

public class tk2dUICamera : MonoBehaviour { }

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public string buttonUpSprite = "";
	public string buttonDownSprite = "";
	public Camera viewCamera;

	public void UpdateSpriteIds() => ShowSprite(buttonUpSprite);

	void ShowSprite(string spriteName)
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null && spriteName != "") sprite.SetSprite(spriteName);
	}

	void OnMouseDown() => ShowSprite(buttonDownSprite);
	void OnMouseUp() => ShowSprite(buttonUpSprite);

	void OnMouseUpAsButton()
	{
		if (targetObject != null && messageName != "") targetObject.SendMessage(messageName);
	}
}

public class tk2dUILayoutItem
{
	public static tk2dUILayoutItem FixedSizeLayoutItem() => new tk2dUILayoutItem();
}

public class tk2dUILayout : MonoBehaviour { }

public class tk2dUILayoutContainer : tk2dUILayout
{
	readonly List<tk2dUILayout> layouts = new List<tk2dUILayout>();

	public int ItemCount => layouts.Count;

	/// <summary>
	/// The item argument is ignored and no layout is positioned here.
	/// </summary>
	public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
	{
		layouts.Insert(index, layout);
		layout.transform.parent = transform;
	}

	public void RemoveLayout(tk2dUILayout layout) => layouts.Remove(layout);
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float VisibleAreaLength;
	public tk2dUILayoutContainer contentLayoutContainer;

	public tk2dUILayoutContainer ContentLayoutContainer => contentLayoutContainer ?? (contentLayoutContainer = gameObject.AddComponent<tk2dUILayoutContainer>());
}
