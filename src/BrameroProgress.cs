/*
 * Drives the rewards screen. It has six quests, each counting toward a cost and shown as a fill
 * bar or an activate button, and two rewards (chip and pizza) that are earned by posting to
 * Facebook or Twitter. On enable it rebuilds the static quest table and loads saved progress;
 * Quest.SetData then binds each quest to the UI objects held in this component's arrays at index
 * reward - 1. Every change to a quest's count or completion goes through its properties, which
 * refresh the UI and save at once. Posting adds a request number to a pending list, and the
 * network callbacks grant the reward and remove one entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrameroProgress : MonoBehaviour 
{
	public GameObject BlackCollider;
	public static eReward CurReward;
	
	//Вопросительные знаки
	public GameObject[] arQuestion=new GameObject[6];
	
	//Зажигалки
	public tk2dSprite[] arScrColbs=new tk2dSprite[6];
	
	//Иконки
	public tk2dSprite[] arSprIco=new tk2dSprite[6];
	
	public GameObject[] arColbsSliders=new GameObject[6];
	public tk2dTextMesh[] arScrTM=new tk2dTextMesh[6];
	public GameObject[] arColbsBtns=new GameObject[6];
	public tk2dClippedSprite[] arClippedSprites=new tk2dClippedSprite[6];
	
	public BrameroSecondMenu scrSecMenu;
	
	/// <summary>
	/// Holds the last requested post: 0 and 2 are Facebook chip and pizza, 1 and 3 are Twitter chip
	/// and pizza. The Twitter callback credits only an entry equal to this value.
	/// </summary>
	public static int NumRequest;
	/// <summary>
	/// Holds pending social requests. Each successful post callback removes the first match for its
	/// network (a tweet: for the request it posted), so several pending posts are each credited once.
	/// </summary>
	private List<int> lstNumRequests=new List<int>();

	public static int NumInfo;
	public static BrameroProgress myThis=null;
	
	void OnEnable()
	{
		myThis=this;
		Quest.CreateQuests();
		StaticMethods.LoadProgressData();
	}
	/// <summary>
	/// Records the request, then either posts at once or, on Facebook without a login, only starts
	/// a connect; no post is made from this call in that case.
	/// </summary>
	void PressSocNetwork(int _NumRequest)
    {
		lstNumRequests.Add(_NumRequest);
		NumRequest=_NumRequest;
		
		if(_NumRequest==0||_NumRequest==2)
		{
			if(FB.IsLoggedIn)
			{
				FacebookPost(_NumRequest);
			}
			else
			{
				BrameroFacebook.myThis.FBConnect();
			}
		}
		else
		{
			Debug.Log("  //tw");
			social.instance.Post();
		}
	}
	public void FacebookPost(int _NumRequest)
	{
			if (FB.IsLoggedIn) {
				string str;
				
				FacebookFeedManager postReq;
				
				if (_NumRequest == 0) {
					postReq = FacebookManager.Instance.FeedManager;
					str = LangXML.GetText(149)+" "+LangXML.GetText(150);
					postReq.CreateAPost ("Burger Bombs", string.Empty, str, string.Empty, string.Empty, "https://itunes.apple.com/us/app/burger-bombs/idYOUR_APP_STORE_ID", FacebookPostCallback);
				} else if (_NumRequest == 2) {
					postReq = FacebookManager.Instance.FeedManager;
					// The pizza text puts the opened-level count minus one between two localized
					// pieces.
					str = LangXML.GetText(151)+(ProgressPreferences.instance.GetOpenedLevelsCount()-1)+LangXML.GetText(152)+" "+LangXML.GetText(153);

					postReq.CreateAPost ("Burger Bombs", string.Empty, str, string.Empty, string.Empty, null, FacebookPostCallback);
				}
			}
		
	}
	public void FacebookPostCallback(FacebookFeedResults result)
	{
		if (result == FacebookFeedResults.Successful) 
		{
			// Scans in list order and credits the first Facebook entry found, chip (0) or pizza
			// (2), then stops. Remove by value deletes the entry at i, since i is that value's
			// first occurrence.
			for(int i=0;i<lstNumRequests.Count;i++)
			{
				if(lstNumRequests[i]==0)
				{
					// The reward is granted only while the quest is incomplete, so repeated posts
					// do not stack lives or bonuses.
					if(!Quest.GetThisQuest(eReward.chip).IsComplete1)
					{
						Quest.PressBuy(eReward.chip);
					}
					lstNumRequests.Remove(lstNumRequests[i]);
					break;
				}
				else if(lstNumRequests[i]==2)
				{
					if(!Quest.GetThisQuest(eReward.pizza).IsComplete1)
					{
						Quest.PressBuy(eReward.pizza);
					}
					lstNumRequests.Remove(lstNumRequests[i]);
					break;
				}
			}
			
		} 
	}
	internal void OnTwitterPostCompleted (bool _isComplete)
	{
		if (_isComplete) 
		{
			for(int i=0;i<lstNumRequests.Count;i++)
			{
				// Both checks must hold. For example, pending [1, 3] with NumRequest 3 skips the 1
				// and credits pizza.
				if(lstNumRequests[i]==1&&NumRequest==1)
				{
					if(!Quest.GetThisQuest(eReward.chip).IsComplete1)
					{
						Quest.PressBuy(eReward.chip);
					}
					lstNumRequests.Remove(lstNumRequests[i]);
					break;
				}
				else if(lstNumRequests[i]==3&&NumRequest==3)
				{
					if(!Quest.GetThisQuest(eReward.pizza).IsComplete1)
					{
						Quest.PressBuy(eReward.pizza);
					}
					lstNumRequests.Remove(lstNumRequests[i]);
					break;
				}
			}
		}
	}
	
	void PressInfo(eReward _CurReward)
	{
		CurReward=_CurReward;
		scrSecMenu.gameObject.SetActive(true);
		// Chip and pizza have no counter, so the info panel gets only the reward; the others also
		// get their current count and cost.
		if(_CurReward==eReward.chip ||  _CurReward==eReward.pizza)
		{
			scrSecMenu.Init(_CurReward);
		}
		else
		{
			Quest quest=Quest.GetThisQuest(_CurReward);
			scrSecMenu.Init(_CurReward,quest.CurCount1,quest.CostCount);
		}
	}
	
	void Close()
	{
		// The static reference is cleared before leaving, so nothing reaches this instance while
		// the map scene loads.
		myThis = null;
		BrameroBackLoadLevel.myThis.LoadScene("BrameroMap", true);
	}
	void PressInfo1()
	{
		PressInfo(eReward.burger);
	}
	void PressInfo2()
	{
		PressInfo(eReward.chip);
	}
	void PressInfo3()
	{
		PressInfo(eReward.collor_burger);
	}
	void PressInfo4()
	{
		PressInfo(eReward.naprav_strela);
	}
	void PressInfo5()
	{
		PressInfo(eReward.pizza);
	}
	void PressInfo6()
	{
		PressInfo(eReward.key);
	}
	void PressBtnActivated1()
	{
		Quest.PressBuy(eReward.burger);
	}
	void PressBtnActivated2()
	{
		Quest.PressBuy(eReward.chip);
	}
	void PressBtnActivated3()
	{
		Quest.PressBuy(eReward.collor_burger);
	}
	void PressBtnActivated4()
	{
		Quest.PressBuy(eReward.naprav_strela);
	}
	void PressBtnActivated5()
	{
		Quest.PressBuy(eReward.pizza);
	}
	void PressBtnActivated6()
	{
		Quest.PressBuy(eReward.key);
	}
	void PressTW()
	{
		if(CurReward==eReward.chip)
		{
			PressTWChip();
		}
		else if(CurReward==eReward.pizza)
		{
			PressTWPizza();
		}
	}
	void PressFC()
	{
		if(CurReward==eReward.chip)
		{
			PressFCChip();
		}
		else if(CurReward==eReward.pizza)
		{
			PressFCPizza();
		}
	}
	void PressFCChip()
	{
		PressSocNetwork(0);
	}
	void PressTWChip()
	{
		PressSocNetwork(1);
	}
	void PressFCPizza()
	{
		PressSocNetwork(2);
	}
	void PressTWPizza()
	{
		PressSocNetwork(3);
	}

	
	
	public enum eReward
	{
		/// <summary>
		/// Zero pads the enum so that rewards run 1..6 and map to array index value - 1.
		/// </summary>
		Zero,
		burger, chip, collor_burger, naprav_strela, pizza, key
	}
	
	public class Quest
	{
		public eReward thisReward;
		/// <summary>
		/// Kept as a float, but saved truncated to an int.
		/// </summary>
		float CurCount;
		public float CostCount;
		bool IsComplete;
		public tk2dSprite sprColbs;
		public tk2dSprite sprIco;

		public GameObject thisSlider;
		public tk2dTextMesh thisTextMesh;
		public GameObject thisBtnActivated;
		public tk2dClippedSprite thisClippedSprite;
		public GameObject thisQuestion;
		//Properties
		public float CurCount1
		{
			get { return CurCount; }
			set 
			{
				CurCount = value;
				// A finished key quest is pinned at its maximum, so later changes, such as the
				// subtraction in PressBuy, leave it at 50000.
				if(thisReward==eReward.key && IsComplete)
				{
					CurCount=GetMaxCount(eReward.key);
				}
				// Every write refreshes this quest's UI and saves, so the UI fields must be bound
				// by SetData before the count changes.
				SetInterface(thisReward);
				StaticMethods.SaveProgress(thisReward,(int)CurCount,IsComplete);
			}
		}

		public bool IsComplete1
		{
			get { return IsComplete; }
			set 
			{
				IsComplete = value;
				// Setting false only stores and saves the value; the sprites are not switched
				// back.
				if(IsComplete)
				{
					sprColbs.SetSprite("lamp");
					thisQuestion.SetActive(false);
					switch(thisReward)
					{
						case eReward.burger:
						sprIco.SetSprite("dark_burger");
					break;
						case eReward.chip:
						sprIco.SetSprite("dark_chip");
					break;
						case eReward.collor_burger:
						sprIco.SetSprite("dark_color_burger");
					break;
						case eReward.naprav_strela:
						sprIco.SetSprite("dark_light1");
					break;
						case eReward.pizza:
						sprIco.SetSprite("dark_burger");
					break;
						case eReward.key:
						sprIco.SetSprite("dark_key");
					break;
					}
					Debug.Log("IsComplete "+thisReward);
				}
				StaticMethods.SaveProgress(thisReward,(int)CurCount,IsComplete);
			}
		}
		//-------------------
		public Quest(eReward _curReward)
		{
			thisReward=_curReward;
		}
		public static Quest[] arQuests=new Quest[6];
		public static void CreateQuests()
		{
				for(int i=0;i<arQuests.Length;i++)
				{
					// i = 0 gives burger and i = 5 gives key. Each call replaces all six quests
					// with fresh ones that hold no UI bindings.
					arQuests[i]=new Quest((eReward)i+1);
				}
		}
		public static void SetData(eReward _curReward,int _CurCount,bool _IsComplete)
		{
			Quest thisQuest=GetThisQuest(_curReward);
			int _index=((int)_curReward-1);

			thisQuest.sprIco=myThis.arSprIco[_index];
			thisQuest.sprColbs=myThis.arScrColbs[_index];
			thisQuest.thisSlider=myThis.arColbsSliders[_index];
			
			thisQuest.thisTextMesh=myThis.arScrTM[_index];
			thisQuest.thisBtnActivated=myThis.arColbsBtns[_index];
			thisQuest.thisClippedSprite=myThis.arClippedSprites[_index];
          
            thisQuest.thisQuestion=myThis.arQuestion[_index];


			// Completion is set before CostCount, but the count is written last, because its
			// setter calls SetInterface, which compares the count against CostCount.
			thisQuest.IsComplete1=_IsComplete;
			thisQuest.CostCount=GetMaxCount(_curReward);
			
			// These two counts come from game progress minus what was already spent, so the saved
			// _CurCount is ignored for them.
			if(_curReward==eReward.naprav_strela)
			{
				Debug.Log("тут даю запрос на получение пройденных уровней");
				AddLevelForNapravStrela(ProgressPreferences.instance.GetOpenedLevelsCount()-1);
			}
			else if(_curReward==eReward.burger)
			{
				Debug.Log("тут даю запрос на получение кол-ва всех звезд");
				AddStars(ProgressPreferences.instance.GetTotalStarsCount());
			}
			else
			{
				thisQuest.CurCount1=_CurCount;
			}
		}
		static int GetMaxCount(eReward _curReward)
		{
			// Zero, or any reward not listed, yields -1.
			int _MaxCount=-1;
			switch(_curReward)
			{
			case eReward.burger:
				_MaxCount=30;
				break;
			case eReward.chip:
				_MaxCount=1;
				break;
			case eReward.collor_burger:
				_MaxCount=3;
				break;
			case eReward.naprav_strela:
				_MaxCount=30;
				break;
			case eReward.pizza:
				_MaxCount=1;
				break;
			case eReward.key:
				_MaxCount=50000;
				break;
			}
			return _MaxCount;
		}
		public static void SetInterface(eReward _curReward)
		{
			Quest thisQuest=GetThisQuest(_curReward);
			// Chip and pizza have no bar, so they are left alone.
			if(thisQuest.thisReward!=eReward.chip && thisQuest.thisReward!=eReward.pizza)
			{
					// For example, burger at 12 of 30 shows the bar with the text "12/30" and a
					// width of 0.4; at 30 or more the activate button appears instead. A completed
					// key quest keeps its bar.
					if(thisQuest.CurCount1<thisQuest.CostCount || thisQuest.thisReward==eReward.key && thisQuest.IsComplete1)
					{
						thisQuest.thisBtnActivated.SetActive(false);
						thisQuest.thisSlider.SetActive(true);
						SetTextSlider(thisQuest);
						SetSlider(thisQuest);
					}
					else
					{
						thisQuest.thisBtnActivated.SetActive(true);
						thisQuest.thisSlider.SetActive(false);
					}
				}
		}
		static void SetTextSlider(Quest _thisQuest)
		{
			if(_thisQuest.thisTextMesh!=null)
			_thisQuest.thisTextMesh.text = _thisQuest.CurCount1 + "/" + _thisQuest.CostCount;
		}
		static void SetSlider(Quest _thisQuest)
		{
			if(_thisQuest.thisClippedSprite!=null)
			{
				Rect R=_thisQuest.thisClippedSprite.ClipRect;
				R.width=_thisQuest.CurCount1/_thisQuest.CostCount;
				_thisQuest.thisClippedSprite.ClipRect=R;
			}
		}
		
		public static Quest GetThisQuest(eReward _curReward)
		{
			// Linear search; it returns null if CreateQuests has not run or the reward is Zero.
			for(int i=0;i<arQuests.Length;i++)
			{
				if(arQuests[i]!=null && arQuests[i].thisReward==_curReward)
				{
					return arQuests[i];
				}
			}
			return null;
		}

		
		public static void PressBuy(eReward _CurReward)
		{
			CurReward=_CurReward;
			Quest quest=GetThisQuest(_CurReward);
			// Chip and pizza pass without a count check; their callers test completion before
			// calling.
			if(quest.CurCount1>=quest.CostCount || _CurReward==eReward.chip || _CurReward==eReward.pizza)
			{
				
				switch(_CurReward)
				{
				case eReward.burger:
					// Spent stars are added to the saved total so that AddStars subtracts them.
					// For example, 45 stars with 30 spent leaves a count of 15.
					BrameroSaveLoad.SetCountUseBurg((int)quest.CostCount+BrameroSaveLoad.GetCountUseBurg());

					//Добавить +10 бургеров
					BonusDataController.IncValue(BonusDataController.Bonuses.PlusTenBonus,1);
					break;
				case eReward.chip:
					//complete
					quest.IsComplete1=true;
					//Добавить +1 жизнь
					BrameroLifeController.CurCountLife1++;
					break;
				case eReward.collor_burger:
					//Добавить цветной бургер
					BonusDataController.IncValue(BonusDataController.Bonuses.ColorBonus,1);
					break;
				case eReward.naprav_strela:
					BrameroSaveLoad.SetCountUseLevels((int)quest.CostCount+BrameroSaveLoad.GetCountUseLevels());
					BonusDataController.IncValue(BonusDataController.Bonuses.SuperCrosshairBonus,1);
					break;
				case eReward.pizza:
					//complete
					quest.IsComplete1=true;
					BonusDataController.IncValue(BonusDataController.Bonuses.PlusTenBonus,1);
					break;
				case eReward.key:
					quest.IsComplete1=true;
					//Получить два ключа
					BrameroLifeController.CurCountLife1 += 2;
					break;
				}
				// Spends the cost on every branch; for example, burger at 34 becomes 34 - 30 = 4.
				quest.CurCount1-=quest.CostCount;
			}
		}

		
		public static void AddStars(int _Count)
		{
			// The displayed count is total stars minus stars already spent on burger rewards.
			GetThisQuest(eReward.burger).CurCount1=_Count - BrameroSaveLoad.GetCountUseBurg();
		}

		internal static void AddLevelForNapravStrela (int _Count)
		{
			// Works like AddStars, but subtracts the levels already spent from the opened-level
			// count.
			GetThisQuest(eReward.naprav_strela).CurCount1=_Count - BrameroSaveLoad.GetCountUseLevels();
		}
	}
}
