/*
 * Dialog held in a static instance; Awake registers it and hides it. SetActive stores a callback
 * and, 0.3 seconds later, shows the plane, disables the scene touch collider and scales in. Either
 * button scales out, re-enables the collider and hides the object when the scale-out ends. The
 * other-button path then opens the store when lives are zero and the repeat texts were set, or
 * else runs the stored callback.
 */
using UnityEngine;

public class NoLifeController : MonoBehaviour {

	public static NoLifeController instance;
	
	public PlaneController plane;
	
	public bool rep;
	
	public Transform icon;
	public Transform tText;
	
	public Transform _upText;
	public Transform _middleText;
	
	public delegate void invokeMethod();
	
	public invokeMethod method;
	
	public void Awake()
	{		
		instance = this;
		gameObject.SetActive(false);
	}
	
	public void SetActive(invokeMethod method)
	{
		this.method = method;
		// Invoke looks the method up by this name string, so renaming IvokeSetAct stops the dialog
		// from appearing.
		Invoke ("IvokeSetAct",0.3f);
	}
	
	public void IvokeSetAct()
	{
		plane.SetActivePlane();
		gameObject.SetActive(true);
		GameController.instance.sceneTouchCollider.enabled = false;
		gameObject.GetComponent<BrameroScale>().Init(true, null, 0);
	}
	
	public void NonActive()
	{
		gameObject.GetComponent<BrameroScale>().Init(false, Back, 0);
		plane.NonActivePlane();
		GameController.instance.sceneTouchCollider.enabled = true;
	}
	
	public void ButtonContinue()
	{
		NonActive();
	}
	
	public void InputAnotherButton()
	{
		print(gameObject.name);
		NonActive();
		if (BrameroLifeController.CurCountLife1 == 0 && rep)
		{
			StorePlane.instance.Active();
			BrameroLifeController.myThis.Init();
		}else
		{
			method.Invoke();
		}
	}
	
	public void GetTextForRepeate ()
	{
		print("rep");
		rep = true;
		tText.GetComponent<GetText>().SetText (9);
		icon.GetComponent<tk2dSprite>().SetSprite("repetition_icon");
		_upText.GetComponent<GetText>().SetText(40);
		_middleText.GetComponent<GetText>().SetText(41);
	}
	
	public void GetTextForMap()
	{
		rep = false;
		icon.GetComponent<tk2dSprite>().SetSprite("map");
		tText.GetComponent<GetText>().SetText(0);
		_upText.GetComponent<GetText>().SetText(29);
		_middleText.GetComponent<GetText>().SetText(30);
	}
	
	void Back()
	{
		gameObject.SetActive(false);
	}
}
