/*
 * Drives one level tile on the level-select screen. Start parses the level number from the last
 * three characters of the object's name. It then reads the cleared, opened and star-count values
 * from PlayerPrefs under keys built from that number. It resolves the star sprite ids once into
 * static fields shared by every tile, then paints the three child star sprites. OnDown and OnUp
 * toggle a glow child, and selectLevel passes the number to LevelController.
 */
using UnityEngine;

public class BaseLevel : MonoBehaviour
{
    private static int silverStarId = -1;
    private static int goldStarId = -1;
    private static int emptyStarId = -1;

    public bool cleared { get; set; }
    public int starsCount { get; set; }
    public bool opened { get; set; }
    public int number { get; set; }
    public int score { get; set; }

    private tk2dSprite[] stars = new tk2dSprite[3];
	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < 3; i++)
        {
            // Expects a child named "stars" with at least three children, each carrying a
            // tk2dSprite.
            stars[i] = transform.FindChild("stars").GetChild(i).GetComponent<tk2dSprite>();
        }

	    // number must be set before loadStoredData, which builds its PlayerPrefs keys from it.
	    number = this.parseLevelNumber();
        loadStoredData();
        initResources();
	    updateStars();
	}

    public void OnDown()
    {
        transform.FindChild("glow").gameObject.SetActive(true);
    }

    public void OnUp()
    {
        transform.FindChild("glow").gameObject.SetActive(false);
    }

    private void initResources()
    {
        // The ids are static, so only the first tile to start does the lookup and later tiles
        // reuse the result.
        if (silverStarId == -1 || goldStarId == -1 || emptyStarId == -1)
        {
            silverStarId = stars[0].GetSpriteIdByName(@"silver_star");
            goldStarId = stars[0].GetSpriteIdByName(@"gold_star");
            emptyStarId = stars[0].GetSpriteIdByName(@"pustaya_star");
        }
    }

    private void updateStars()
    {
        // Locked levels, where opened is false, keep whatever sprites the prefab already had.
        if (opened && !cleared)
        {
            for (int i = 0; i < 3; i++)
            {
                stars[i].SetSprite(emptyStarId);
            }
        }
        else if (opened && cleared)
        {
            setGoldStars(starsCount);
        }
    }

    /// <summary>
    /// The first count stars are gold and the rest silver; e.g. count 2 gives gold, gold, silver. A
    /// count of 3 or more gives three gold, and 0 or less gives three silver.
    /// </summary>
    private void setGoldStars(int count)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < count)
            {
                stars[i].SetSprite(goldStarId);
            }
            else
            {
                stars[i].SetSprite(silverStarId);
            }
        }
    }

    public void selectLevel()
    {
        LevelController.chooseLevel(number);
    }

    private int parseLevelNumber()
    {
        string name = transform.name;
        // A name ending in "007" parses to 7. Names shorter than three characters, or ending in
        // non-digits, throw.
        return int.Parse(name.Substring(name.Length - 3));
    }

    private void loadStoredData()
    {
        // Missing keys read as 0, so a level with no saved data counts as locked, uncleared and
        // starless.
        starsCount = PlayerPrefs.GetInt("Level" + number + "StarsCount");
        cleared = (PlayerPrefs.GetInt("Level" + number + "Cleared") == 1) ? true : false;
        opened = (PlayerPrefs.GetInt("Level" + number + "Opened") == 1) ? true : false;
    }

    private void saveLevelData()
    {
        DataSaver.SaveData(this);
    }

    private void OnDestroy()
    {
        
    }
}
