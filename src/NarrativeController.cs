/*
 * Plays the comics scene. Start plays the animation and calls Show, which activates the narrative
 * and sets StaticMethods.isOpenComics. The balloon methods show or hide the speech balloons and
 * their texts. OnFinished runs the stored callback, then Hide requests the "BrameroMap" scene,
 * clears the flag and destroys this object.
 */
using Holoville.HOTween;
using UnityEngine;

public class NarrativeController : MonoBehaviour
{
	public Transform tBallon;
	public Transform tNarrative;
	public Transform tBallonFat;
	public Transform tText;
	
	public delegate void Complate();
	private Complate OnComplate;
	
	private static Complate ct;
	private void Awake()
	{
	}
	
	
	public void Show(Complate OnComplate)
	{
		this.OnComplate = OnComplate;
		tNarrative.gameObject.SetActive(true);
		StaticMethods.isOpenComics = true;
	}
	
	public void Hide()
	{
		BrameroBackLoadLevel.myThis.LoadScene("BrameroMap", true);
		StaticMethods.isOpenComics = false;
		Destroy(gameObject);
	}
	
	public void GetTextBallon()
	{
	}
	
	public void OnFatText()
	{
		tBallonFat.gameObject.SetActive(true);
	}
	
	private void OnBigRobotText()
	{
		tBallon.gameObject.SetActive(true);
		// SetText receives id 26 here and id 27 in the second part.
		tText.GetComponent<GetText>().SetText(26);
	}
	
	public void OnBigRobotTextSecondPart()
	{
		tBallon.gameObject.SetActive(true);
		tText.GetComponent<GetText>().SetText(27);
	}
	
	public void OffFatText()
	{
		tBallonFat.gameObject.SetActive(false);
	}
	
	public void OffBigRobotText()
	{
		tBallon.gameObject.SetActive(false);
	}
	
	private void Start()
	{
		animation.Play();
		
		
		Show(delegate 
							{
							});
	}
	
	private void OnFinished()
	{
		// OnComplate is set only by Show, so Show must have run before this point.
		OnComplate();
		Hide();
	}
}
