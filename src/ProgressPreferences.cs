/*
 * Keeps the player's progress for LEVELS_COUNT levels in one list, saved as XML in PlayerPrefs
 * under PROGRESS_KEY. The single instance is built when the class is first used. It reads the
 * saved list and resizes it if the level count differs, or builds a fresh one with only level 1
 * unlocked. UpdateProgress changes only memory, and UpdatePreferences writes the list back. Levels
 * are numbered from 1 while list indexes start at 0. The last completed level and the
 * game-completed flag live in separate PlayerPrefs integers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;
using Serialization;


public class ProgressPreferences
{
    public const int LEVELS_COUNT = 100;
    public const string PROGRESS_KEY = "LEVELS_PROGRESS";

    private const string LAST_COMPLETED_KEY = "LAST_COMPLETED";
    private const string GAME_COMPLETED_KEY = "GAME_COMPLETED";


    [XmlArray]
    public List<LevelProgressModel> levelsProgressList;
    public static ProgressPreferences instance = new ProgressPreferences();

    private ProgressPreferences()
    {
        // A missing key gives an empty string, and XML that fails to parse comes back as null,
        // which the null check below handles.
        levelsProgressList = XMLSerializator.XMLDeserializeObject<List<LevelProgressModel>>(PlayerPrefs.GetString(PROGRESS_KEY));
        // Saved data with a different number of levels is copied into a fresh list of LEVELS_COUNT
        // entries. Saved data longer than the new list keeps only its first LEVELS_COUNT levels.
        if (levelsProgressList != null && levelsProgressList.Count != LEVELS_COUNT)
        {
            List<LevelProgressModel> list = ConstructPreferences();
            for (int i = 0; i < levelsProgressList.Count && i < LEVELS_COUNT; i++)
            {
                list[i] = levelsProgressList[i];
            }
            // The last slot is always replaced with a fresh model for level LEVELS_COUNT: with 120
            // saved levels, indexes 0 to 98 keep saved data and index 99 is reset.
            list[ProgressPreferences.LEVELS_COUNT- 1] = GetNewModel(ProgressPreferences.LEVELS_COUNT);

            levelsProgressList = list;
            UpdatePreferences();
            Debug.LogError("Заменил");
        }
        else
            Debug.LogError("He Заменил");


        if (levelsProgressList == null)
        {
            levelsProgressList = ConstructPreferences();
            UpdatePreferences();
        }
        
    }

    public void Init()
    {       
    }
    
    #region common

    /// <summary>
    /// Counts every unlocked level, gaps included, while GetOpenedLevelsCount stops at the first
    /// locked one. For unlocked, unlocked, locked, unlocked this gives 3 against 2.
    /// </summary>
    public int GetPlayedLevelsCount()
    {
        int count = 0;
        foreach (LevelProgressModel model in levelsProgressList)
        {
            if (!model.locked)
                count++;
        }
        return count;
    }

    public void OpenAllLevels()
    {
        for (int i = 0; i < levelsProgressList.Count; i++)
        {
            LevelProgressModel model = levelsProgressList[i];
            model.locked = false;
            // Every level gets one star, including levels already played with more.
            model.starsCount = 1;
            levelsProgressList[i] = model;
        }
        UpdatePreferences();        
    }
    public void UpdatePreferences()
    {
        // The analytics events read the opened-level count and GameRules.progressModel's stars
        // before the list is written.
        GA.API.Design.NewEvent("openLVL"+GetOpenedLevelsCount(), 1f);
        GA.API.Design.NewEvent("LVL:" + GetOpenedLevelsCount() + ",stars:" + GameRules.progressModel.starsCount, 1f);
        string str = XMLSerializator.XMLSerializeObject<List<LevelProgressModel>>(levelsProgressList);
        PlayerPrefs.SetString(PROGRESS_KEY, str);
    }

    public int GetTotalScore()
    {
        int score = 0;
        foreach (LevelProgressModel model in levelsProgressList)
        {
            if (model.played)
                score += model.score;
        }
        return score;
    }
    public int GetOpenedLevelsCount()
    {
        int count = 0;
        foreach (LevelProgressModel model in levelsProgressList)
        {
            if (!model.locked)
                count++;
            else
                break;
        }
        return count;
    }
    public int GetTotalStarsCount()
    {
        int stars = 0;
        foreach (LevelProgressModel model in levelsProgressList)
        {
            if (model.played)
            {
                stars += model.starsCount;
            }
        }
        return stars;
    }


    /// <summary>
    /// index is a level number starting at 1; 0 or anything above the list size throws.
    /// </summary>
    public LevelProgressModel GetLevel(int index)
    {
        return levelsProgressList[index - 1];
    }
    public void UpdateProgress(LevelProgressModel model)
    {
        levelsProgressList[model.number - 1] = model;
    }
    public void SetLastVisibleCompleted(int lvlNum)
    {
        PlayerPrefs.SetInt(LAST_COMPLETED_KEY, lvlNum);
    }
    public int GetLastVisibleCompleted()
    {
        return PlayerPrefs.GetInt(LAST_COMPLETED_KEY, 0);
    }
    public bool IsGameCompleted()
    {
        return (PlayerPrefs.GetInt(GAME_COMPLETED_KEY, 0) == 1);
    }
    public void SetGameCompleted(bool isCompleted)
    {
        PlayerPrefs.SetInt(GAME_COMPLETED_KEY, isCompleted ? 1 : 0);
    }
    #endregion
    #region private
    private List<LevelProgressModel> ConstructPreferences()
    {
        List<LevelProgressModel> list = new List<LevelProgressModel>();
        int k = 0;

        for (int j = 1; j <= LEVELS_COUNT; j++)
        {
            k++;
            LevelProgressModel model = GetNewModel(j);

            list.Add(model);
        }
        return list;
    }

    private static LevelProgressModel GetNewModel(int i)
    {
        LevelProgressModel model = new LevelProgressModel();
        model.number = i;
        // Only level 1 starts unlocked.
        model.locked = model.number == 1 ? false : true;
        model.played = false;
        model.score = 0;
        model.starsCount = 0;
        return model;
    }
    #endregion

    #region test

    public void ClearAllData()
    {
        // DeleteAll clears every PlayerPrefs key, not only the ones used here, and leaves the
        // in-memory list untouched.
        PlayerPrefs.DeleteAll();
    }
    public void PrintPreferences()
    {
        MonoBehaviour.print(" levels opened: " + GetOpenedLevelsCount() + " Game completed: " + IsGameCompleted());
        foreach (LevelProgressModel model in levelsProgressList)
        {
            MonoBehaviour.print("Level: " + model.number + " locked: " + model.locked + " played: " + model.played + " score: " + model.score + " stars: " + model.starsCount);
        }
    }
    #endregion

   
}
