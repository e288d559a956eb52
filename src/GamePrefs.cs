/*
 * Holds the level number as shared static state, starting at level 1.
 */
using UnityEngine;
using System.Xml.Serialization;



public class GamePrefs
{
    public static int levelNumber = 1;
}
