using System.Xml.Serialization;

/// <summary>
/// Per-level settings read from "LevelPrefs&lt;n&gt;" XML; queue holds the shot types in order.
/// </summary>
public class Level {
    [XmlElement] public int number;         //номер уровня
    [XmlArray] public int[] queue;          //очередь метаемых объектов

    [XmlElement] public int firstStarScore;     //звёзды перехода на 2 уровень
    [XmlElement] public int secondStarScore;    //звёзды перехода на 3 уровень
    [XmlElement] public int thirdStarScore;
    [XmlElement] public int ballsCountForBonus;
    /// <summary>
    /// If the XML has no bonuses element, all four bonus ids 0-3 are used.
    /// </summary>
    [XmlElement] public int[] bonuses = new int[] {0, 1, 2, 3};       //очереть бонусов
}
