/*
 * Per-level progress saved as XML attributes, with star grading.
 */
using UnityEngine;
using System.Xml.Serialization; 

public struct LevelProgressModel
{
    [XmlAttribute]
    public int number;
    [XmlAttribute]
    public int score;
    [XmlAttribute]
    public int starsCount;
    [XmlAttribute]
    public bool locked;
    [XmlAttribute]
    public bool played;
    /// <summary>
    /// Locked gives -1 and a zero score gives 0. Otherwise the thresholds loaded from LevelPrefs
    /// plus the number grade it: with thresholds 1000 and 2000, a score of 1500 gets 2 and 2000
    /// gets 3.
    /// </summary>
    public int GetStarsCount(int tScore)
    {
        Level level = LevelSerializer.Deserialize("LevelPrefs"+number, typeof(Level));
        if (locked)
            return -1;
        else if (tScore == 0)
            return 0;
        else if (tScore < level.secondStarScore)
            return 1;
        else if (tScore >= level.secondStarScore && tScore < level.thirdStarScore)
            return 2;
        else if (tScore >= level.thirdStarScore)
            return 3;

        return -1;
    }
   
}
