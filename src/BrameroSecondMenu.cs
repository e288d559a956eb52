/*
 * Popup that shows one quest reward: its icon, its localized text, and either a social button, a
 * progress slider or an activated button. Each Init scales it in through a BrameroScale component,
 * and Close scales it out, with Sleep deactivating the object only when that scale-out calls back.
 * The activated button calls BrameroProgress.Quest.PressBuy for BrameroProgress.CurReward and then
 * re-runs Init with that quest's current and cost counts.
 */
using UnityEngine;

public class BrameroSecondMenu : MonoBehaviour {

	public GameObject goSlider, goBtnActivated, goSocButton;
	public tk2dSprite sprIco; 
	public tk2dTextMesh SlidTM;
	BrameroScale scrScale;
	
	public BrameroScale ScrScale1
	{
		// The BrameroScale component is added on first use when none is assigned, so Init and
		// Close always have one to call.
		get{ if(scrScale==null)scrScale=this.gameObject.AddComponent<BrameroScale>(); return scrScale; }
		set{scrScale=value;}}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Close()
	{
		ScrScale1.Init(false, Sleep);
	}
	
	 void Sleep()
	{
		this.gameObject.SetActive(false);
	}
	
	public tk2dTextMesh TMQuest;
	
	internal void Init(BrameroProgress.eReward _CurReward)
	{
		ScrScale1.Init(true, null, 2f);
		goSocButton.SetActive(true);
		goSlider.SetActive(false);
		goBtnActivated.SetActive(false);
		if(_CurReward!=BrameroProgress.eReward.pizza)sprIco.SetSprite(_CurReward.ToString());
		else sprIco.SetSprite("burger");
		SetText(_CurReward);	
	}
	
	internal void Init(BrameroProgress.eReward _CurReward, float CurCount, float MaxCount)
	{
		ScrScale1.Init(true, null, 2f);
		goSocButton.SetActive(false);
		
		// The slider stays up while progress is short of the cost, and also for the key reward
		// once its quest is complete, because && binds tighter than ||. Example: 3 of 5 shows
		// "3/5" and a clip width of 0.6.
		if(CurCount<MaxCount || _CurReward==BrameroProgress.eReward.key && BrameroProgress.Quest.GetThisQuest(BrameroProgress.eReward.key).IsComplete1)
		{
			goBtnActivated.SetActive(false);
			goSlider.SetActive(true);
			SlidTM.text=CurCount+"/"+MaxCount;
			
			Rect _rect=scrSlider.ClipRect;
        	_rect.width = CurCount/MaxCount;
        	scrSlider.ClipRect=_rect;
		}else{
			goBtnActivated.SetActive(true);
			goSlider.SetActive(false);
		}
		
		if(_CurReward!=BrameroProgress.eReward.pizza)sprIco.SetSprite(_CurReward.ToString());
		else sprIco.SetSprite("burger");
		SetText(_CurReward);
	}
	
	void SetText(BrameroProgress.eReward _CurReward)
	{
		TMQuest.text = LangXML.GetText((int)_CurReward+113);
	}
	
	public tk2dClippedSprite scrSlider;
	
	void PressButtonActivated()
	{
		BrameroProgress.Quest.PressBuy(BrameroProgress.CurReward);
		BrameroProgress.Quest _quest=BrameroProgress.Quest.GetThisQuest(BrameroProgress.CurReward);
		Init(_quest.thisReward, _quest.CurCount1, _quest.CostCount);
	}
}
