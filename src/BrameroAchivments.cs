/*
 * Awards achievements from saved progress. Refresh reads the total score, the total stars and the
 * longest run of consecutive three-star levels from ProgressPreferences, and checks each against
 * three thresholds. Each threshold has its own PlayerPrefs flag, so it fires at most once per
 * device. When it fires, the flag is stored and, only if the last Refresh passed true, the
 * achievement is reported through GameCenter.Instance. isGetReward is static state shared by all
 * the helpers, so Refresh must set it before they run.
 */
using UnityEngine;

public class BrameroAchivments : MonoBehaviour
{
    static bool isGetReward;
    // Use this for initialization
    void Start()
    {
        
    }
	
    public static void Refresh(bool _isGetReward)
    {
        // The flags are written even when reporting is off, so a threshold first crossed during
        // Refresh(false) is skipped by a later Refresh(true).
        isGetReward = _isGetReward;        
        int Score = ProgressPreferences.instance.GetTotalScore();
        int Stars = ProgressPreferences.instance.GetTotalStarsCount();
        ScoreBonus(Score);
        StarsBonus(Stars);
        int num = 0;
        int maxStars = 0;
        // Levels are numbered from 1, so the loop runs from 1 to Count inclusive and stops at the
        // first locked level. Example: stars 3,3,2,3,3,3 followed by a locked level give maxStars
        // 2 after the third level and num 3 at the lock, so 3 is passed on.
        for (int i = 1; i < ProgressPreferences.instance.levelsProgressList.Count + 1; i++)
        {
            if (ProgressPreferences.instance.GetLevel(i).locked)
            {
                    if (maxStars < num)
                    {
                        maxStars = num;
                    }
                break;
            }
            if (ProgressPreferences.instance.GetLevel(i).starsCount == 3)
            {
                num++;
            }
            else
            {
                if (maxStars < num)
                {
                    maxStars = num;
                }
                num = 0;
            }
        }
        StarsMaxCountLevelsBonus(Mathf.Max(maxStars, num));
    }

    static void SetAchivmenst(string _name)
    {
        if (isGetReward)
        {
            GameCenter.Instance.OpenAchivment(_name);
        }
    }

    static void StarsMaxCountLevelsBonus(int _Stars)
    {
        if (_Stars >= 9 && PlayerPrefs.GetInt("StB1", 0) == 0)
        {
            PlayerPrefs.SetInt("StB1", 1);
            SetAchivmenst("ideal_9");
        }

        if (_Stars >= 20 && PlayerPrefs.GetInt("StB2", 0) == 0)
        {
            PlayerPrefs.SetInt("StB2", 1);
            SetAchivmenst("ideal_20");
        }

        if (_Stars >= 50 && PlayerPrefs.GetInt("StB3", 0) == 0)
        {
            PlayerPrefs.SetInt("StB3", 1);
            SetAchivmenst("ideal_50");
        }
    }

    static void StarsBonus(int _Stars)
    {
        if (_Stars >= 50 && PlayerPrefs.GetInt("St1", 0) == 0)
        {
            PlayerPrefs.SetInt("St1", 1);
            SetAchivmenst("stars_50");
        }

        if (_Stars >= 100 && PlayerPrefs.GetInt("St2", 0) == 0)
        {
            PlayerPrefs.SetInt("St2", 1);
            SetAchivmenst("stars_100");
        }
        if (_Stars >= 250 && PlayerPrefs.GetInt("St3", 0) == 0)
        {
            PlayerPrefs.SetInt("St3", 1);
            SetAchivmenst("stars_250");
        }
    }

    static void ScoreBonus(int _Score)
    {
        if (_Score >= 10000 && PlayerPrefs.GetInt("Sc1", 0) == 0)
        {
            PlayerPrefs.SetInt("Sc1", 1);
            SetAchivmenst("champion");
        }

        if (_Score >= 30000 && PlayerPrefs.GetInt("Sc2", 0) == 0)
        {
            PlayerPrefs.SetInt("Sc2", 1);
            SetAchivmenst("master");
        }

        if (_Score >= 80000 && PlayerPrefs.GetInt("Sc3", 0) == 0)
        {
            PlayerPrefs.SetInt("Sc3", 1);
            SetAchivmenst("guru");
        }        
    }
}
