/*
 * Runs the win screen: SetActiveMenu resets the star sprites and picks the character or lock panel
 * for the level. It then shows the menu, resets the score label, schedules the star animations,
 * plays a sound, clears the cannon's shooting flag and saves a new best result. A saved best is
 * also sent to BrameroFacebook and posted as level-complete through FacebookManager. A separate
 * coroutine counts the score label up in steps of 100. The social path closes the friend panel,
 * then scales the menu out and goes to the map.
 */
using UnityEngine;
using System.Collections;

public class WinMenu : ParentMenu
{
    /// <summary>
    /// Filled and unfilled star transforms come in pairs; SetActiveMenu hides the filled ones and
    /// shows the unfilled ones before GetStars animates each pair earned.
    /// </summary>
    public Transform tStar1;
    public Transform tStar2;
    public Transform tStar3;
    public Transform tStar1nonAct;
    public Transform tStar2nonAct;
    public Transform tStar3nonAct;

    /// <summary>
    /// Set in Awake, so it points to the last WinMenu to wake.
    /// </summary>
    public static WinMenu Instance;

    //Free Person panel
    public Transform tLockSprite;
    /// <summary>
    /// tLockSprite and tFreePers are always toggled as opposites; tFreePersSprite takes the
    /// character sprite and tText's GetText takes a text id.
    /// </summary>
    public Transform tFreePers;
    public Transform tFreePersSprite;
    public Transform tText;
    

    //Social Panel Code
    public BrameroFriendPanel scrFriendPanel;
	

	public GameObject postButton;

    /// <summary>
    /// The running value shown by Labels, advanced by 100 each step.
    /// </summary>
    private int count;
    public void SetActiveMenu()
    {
        // Z copies this menu's own z scale, not the star's, while x and y show the unfilled stars
        // and hide the filled ones.
        tStar1nonAct.transform.localScale = new Vector3(1.0f, 1.0f, transform.localScale.z);
        tStar2nonAct.transform.localScale = new Vector3(1.0f, 1.0f, transform.localScale.z);
        tStar3nonAct.transform.localScale = new Vector3(1.0f, 1.0f, transform.localScale.z);
        tStar1.transform.localScale = new Vector3(0.0f, 0.0f, transform.localScale.z);
        tStar2.transform.localScale = new Vector3(0.0f, 0.0f, transform.localScale.z);
        tStar3.transform.localScale = new Vector3(0.0f, 0.0f, transform.localScale.z);
        // The panel is chosen before base.SetActiveMenu shows the menu, and the stars appear half
        // a second later through InvokeGetStars.
        SwitchFreePerson();
        base.SetActiveMenu();
        WinMenuScore();
        InvokeGetStars();
        SoundManager.SetSound(23, false);
        Cannon.instance.IsShooting1 = false;
        print(Cannon.instance.IsShooting1);

        GetProgress();
    }

    public void GetProgress()
    {
        // Only a score strictly above the stored best is saved; a tie or a lower score leaves
        // progress and the social calls untouched.
        if(GameRules.SCORE > GameRules.progressModel.score)
        {
            GameRules.progressModel.score = GameRules.SCORE;
            GameRules.progressModel.starsCount = GameRules.STARS;
            // After the model is handed to ProgressPreferences, the level is read back so both
            // social calls receive the stored score and stars.
            ProgressPreferences.instance.UpdateProgress(GameRules.progressModel);
            ProgressPreferences.instance.UpdatePreferences();

			int score = ProgressPreferences.instance.GetLevel(GameRules.progressModel.number).score;
			int stars = ProgressPreferences.instance.GetLevel(GameRules.progressModel.number).starsCount;
			BrameroFacebook.SetPlayerData(GameRules.level.number, score, stars);

			FacebookManager.Instance.FeedManager.CreateImplicitPostForLevelComplete(GameRules.level.number, score, stars);
        }
    }
    //For SocialFreeSystem
    public void CloseSocialPanel()
    {
        // CloseInvoke is passed as the callback; it waits 0.3 s, then calls
        // BrameroScale.Init(false, ToMapAndSleep) on this object.
        scrFriendPanel.Init(false, CloseInvoke);
    }
    public void CloseInvoke()
    {
        Invoke("BrameroScaleOff", 0.3f);
    }
    void BrameroScaleOff()
    {
        gameObject.GetComponent<BrameroScale>().Init(false, ToMapAndSleep);
    }
	

	//Для соц экрана когда пермешается назад
	internal void StartRun()
	{
		scrFriendPanel.StartRun(1000, 130);
	}

    private void Awake()
    {
        Instance = this;
        // Instance is set before the base Awake runs.
        base.Awake();
    }

	void OnEnable()
	{
		// Each time the menu is enabled, the post button is shown only while the player is logged
		// in to Facebook.
		if(FB.IsLoggedIn){
			postButton.SetActive(true);
		}else{
			postButton.SetActive(false);
		}
	}

	public static void WinMenuScore()
	{
		
        // The label is looked up by name on every call and stored in GameRules.score, then set to
        // 0 before GameRules.UpdateUI.
        GameRules.score = GameObject.Find("ScoreLabel").GetComponent<tk2dTextMesh>();
        GameRules.score.text = "0";
        GameRules.UpdateUI();
	}
    public void StartCoroutine()
    {
        // Started by name, so it can also be stopped by the name Labels.
        StartCoroutine("Labels");
    }
    IEnumerator Labels()
    {
        yield return new WaitForSeconds(1f);

        int balance = 0;
        count = 0;
        WinMenuScore();

        // The do-while shows at least one value, even for a score of 0; a remainder below 100 is
        // added to each step so the last one lands on the exact score, e.g. 250 shows 50, 150,
        // 250.
        do
        {
            if (GameRules.SCORE % 100 == 0)
            {
                GameRules.score.text = count.ToString();
            }
            else
            {
                balance = GameRules.SCORE % 100;
                GameRules.score.text = (count + balance).ToString();
            }
            count += 100;
         
            yield return new WaitForSeconds(0.01f);
        }
        while (count <= GameRules.SCORE);
        yield return new WaitForSeconds(1f);
    }
    private void InvokeGetStars()
    {
        // GetStars runs half a second after the menu opens.
        Invoke("GetStars", 0.5f);
    }
    public void GetStars()
    {
        // The checks stack: 1 plays the first pair, 2 the first two, and only exactly 3 plays the
        // third, so a value above 3 plays just two.
        if (GameRules.STARS >= 1)
        {
            print("sound1");
            tStar1.animation.Play();
            tStar1nonAct.animation.Play();
        }
        if (GameRules.STARS >= 2)
        {
            tStar2.animation.Play();
            tStar2nonAct.animation.Play();
        }
        if (GameRules.STARS == 3)
        {
            tStar3.animation.Play();
            tStar3nonAct.animation.Play();
        }
    }

    public void SwitchFreePerson()
    {
        // Levels 10 to 100 in steps of 10 show a character sprite and set text ids 16 to 25; every
        // other level ends in default and shows the lock.
        switch (GameRules.level.number)
        {
            case 1:
                Adjust.trackEvent("s2wbvn");
                GameCenter.Instance.OpenAchivment("pervii_kluch", 100);
                goto default;
            case 2:
				Adjust.trackEvent("ikq1kq");
                goto default;
            case 3:
				Adjust.trackEvent("efb512");
                goto default;
            case 5:
				Adjust.trackEvent("c10x0l");
                goto default;
            case 10:
                Adjust.trackEvent("c4n5zd");
                // Each milestone branch sets its sprite and text id around HappyFaceController,
                // which swaps the lock for the character panel.
                GameCenter.Instance.OpenAchivment("pers1", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("amper_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id   =16;
                break;
            case 15:
				Adjust.trackEvent("dgetz6");
                goto default;
            case 20:
                Adjust.trackEvent("oebvgy");
                GameCenter.Instance.OpenAchivment("pers2", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("blue_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 17;
                break;
            case 30:
                Adjust.trackEvent("r9dimy");
                GameCenter.Instance.OpenAchivment("pers3", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("svetlic_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 18;
                break;
            case 40:
                Adjust.trackEvent("jb6fli");
                GameCenter.Instance.OpenAchivment("pers4", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("ded_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 19;
                break;
            case 50:
                Adjust.trackEvent("3y19xd");
                GameCenter.Instance.OpenAchivment("pers5", 100);
                GameCenter.Instance.OpenAchivment("pol_goroda", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("mom_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 20;
                break;
            case 60:
                Adjust.trackEvent("ykvg7e");
                GameCenter.Instance.OpenAchivment("pers6", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("flex_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 21;
                break;
            case 70:
                Adjust.trackEvent("6qx6mv");
                GameCenter.Instance.OpenAchivment("pers7", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("girl_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 22;
                break;
            case 80:
                Adjust.trackEvent("u9kmkw");
                GameCenter.Instance.OpenAchivment("pers8", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("babka_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 23;
                break;
            case 90:
                Adjust.trackEvent("di5bgk");
                GameCenter.Instance.OpenAchivment("pers9", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("robocop_jones");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 24;
                break;
            case 100:
                Adjust.trackEvent("fcbv3i");
                GameCenter.Instance.OpenAchivment("ves_gorod", 100);
                GameCenter.Instance.OpenAchivment("pers10", 100);
                ((tFreePersSprite).GetComponent<tk2dSprite>()).SetSprite("woman_happy");
                HappyFaceController();
                ((tText).GetComponent<GetText>()).id = 25;
                break;
            // Levels 1, 2, 3, 5 and 15 come here after their events, so they show the lock too.
            default:
                // Opposite of HappyFaceController: the lock is shown and the character panel
                // hidden.
                tLockSprite.gameObject.SetActive(true);
                tFreePers.gameObject.SetActive(false);
                break;

        }
    }

    private void HappyFaceController()
    {
        // Only visibility changes here; the caller sets the sprite and text.
        tLockSprite.gameObject.SetActive(false);
        tFreePers.gameObject.SetActive(true); 
        
    }
}
